-- The Lua start that the update server delivers: LuaManager calls Main() once the configs are loaded.
function Main()
    local items = TableConfig and TableConfig.item or {}
    print("Main() reached, config item count: " .. #items)
end
