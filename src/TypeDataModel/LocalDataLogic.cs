/*
 * LocalDataLogic lazily caches the platform and user data bags from U3DTypeSDK.Instance and
 * fetches each on first use. If the SDK returns null, the next call asks again.
 */
using UnityEngine;

namespace TypeDataModel{
    public class LocalDataLogic:MonoBehaviour{

        private U3DTypeBaseData _platform;
        private U3DTypeBaseData _userInfo;

        public U3DTypeBaseData platform() {
            if (_platform == null) {
                _platform = U3DTypeSDK.Instance.GetPlatformData();
            }
            return _platform;
        }


        public U3DTypeBaseData userInfo() {
            if (_userInfo == null) {
                _userInfo = U3DTypeSDK.Instance.GetUserData();
            }
            return _userInfo;
        }

    }
}
