/*
 * U3DTypeBaseData is a string-keyed property bag whose values are stored as text: booleans become
 * "1" or "0", and ints and push-interval enums become decimal strings. It converts to and from
 * JSON through MiniJSON2, which lets instances be copied. freshSign adds an MD5 "sign" entry
 * computed over the stored values. A static counter stamps each new instance with its own
 * "data_ins_key". U3DTypeEvent pairs an event type with an optional data bag.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

using MiniJSON2;

using TypeSDKTool;

public class U3DTypeBaseData {
    private Dictionary<string, object> _attMap;

    /// <summary>
    /// Each new instance stores the current counter value as text under data_ins_key and then
    /// increments the counter, so the first instance gets "0".
    /// </summary>
    public U3DTypeBaseData() {
        if (_attMap == null) {
            _attMap = new Dictionary<string, object>();
        }
        SetData("data_ins_key", ins_key_count.ToString());
        ins_key_count++;
    }

    static int ins_key_count=0;

    public Dictionary<string, object> attMap() {
        return _attMap;
    }

    public void SetData(string attName, TypePushRepeatIntervalType enumValue) {
        SetData(attName,(int)enumValue);
    }


    public void SetData(string attName,bool boolValue) {
        if (boolValue) {
            SetData(attName, "1");
        } else {
            SetData(attName, "0");
        }
    }


    public void SetData(string attName, int intValue) {
        // Ints are stored as decimal text, so an enum passed through the enum overload is kept as
        // its integer value, e.g. 3 becomes "3".
        SetData(attName, intValue+string.Empty);
    }

    public void SetData(string attName, string attValue) {
        if (_attMap == null) {
            _attMap = new Dictionary<string, object>();
        }
        if (_attMap.ContainsKey(attName)) {
            _attMap[attName] = attValue;
        } else {
            _attMap.Add(attName, attValue);
        }
    }

    public string GetData(string attName) {
        if (_attMap == null) {
            _attMap = new Dictionary<string, object>();
        }
        string returnStr = string.Empty;

        if (_attMap.ContainsKey(attName)) {
            returnStr = _attMap[attName].ToString();
        }
        return returnStr;
    }

    public int GetInt(string attName) {
        string str=GetData(attName);
        // A missing key yields an empty string, which int.Parse rejects with a FormatException;
        // non-numeric text fails the same way.
        return int.Parse(str);
    }

    public bool GetBool(string attName) {
        int intV = GetInt(attName);
        // Only a value that parses to exactly 1 counts as true; "0", "2" and "-1" all give false.
        if (intV == 1) {
            return true;
        }
        return false;
    }

    public string DataToString() {
        if (_attMap == null) {
            _attMap = new Dictionary<string, object>();
        }
        string _retunStr=Json.Serialize(_attMap);
        return _retunStr;
    }

    public void StringToData(string _in_data) {
        if (_attMap == null) {
            _attMap = new Dictionary<string, object>();
        }
        _attMap.Clear();
        if (_in_data == null || string.Empty == _in_data) {
            _in_data = "{}";
        }

        // The parsed object replaces the map outright, and null or empty input becomes an empty
        // map. JSON that is not an object makes the as-cast yield null, which SetData, GetData and
        // DataToString then replace with a new empty map.
        _attMap = Json.Deserialize(_in_data) as Dictionary<string, object>;
    }


    public void copyData(U3DTypeBaseData _in_data) {
        // The copy goes through a JSON round trip, so it also takes over the source's
        // data_ins_key.
        StringToData(_in_data.DataToString());
    }

    public void freshSign() {
        string _beSigStr = string.Empty;
        // Values are joined with a trailing "|" in dictionary enumeration order, e.g. a="x", b="2"
        // gives "x|2|". A "sign" entry that already exists is included in the next hash.
        foreach (string key in _attMap.Keys) {
            if ("data_ins_key" == key) {
                continue;
            }
            _beSigStr += (_attMap[key].ToString()+"|");
        }
        _beSigStr = StringTool.MD5StringByString(_beSigStr);
        SetData("sign", _beSigStr);
    }
}

/// <summary>
/// The one-argument constructor leaves evtData null, so handlers must check it before use.
/// </summary>
public class U3DTypeEvent: System.EventArgs {

    public TypeEventType evtType;
    public U3DTypeBaseData evtData;

    public U3DTypeEvent(TypeEventType _in_type,U3DTypeBaseData _in_data) {
        evtType = _in_type;
        evtData = _in_data;
    }

    public U3DTypeEvent(TypeEventType _in_type) {
        evtType = _in_type;
        evtData = null;
    }

}
