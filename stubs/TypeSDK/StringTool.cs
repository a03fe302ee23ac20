// Stands in for the Type SDK's TypeSDKTool.StringTool: MD5 of a string as lowercase hex.
using System;
using System.Security.Cryptography;
using System.Text;

namespace TypeSDKTool
{
    public static class StringTool
    {
        public static string MD5StringByString(string str)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(str)));
        }
    }
}
