/*
 * Base for values kept alongside check values: CheckValue asks the subclass to verify the value
 * and calls HandleCheat when verification fails.
 */
using UnityEngine;

namespace com.engine
{
    public class BaseAttrMixer
    {

        /// <summary>
        /// These numbers are drawn once per run and shared by every mixer, so check values are
        /// comparable only within one run.
        /// </summary>
        public static uint RandomNumber1 = (uint)UnityEngine.Random.Range(1, 100000);
        public static uint RandomNumber2 = (uint)UnityEngine.Random.Range(101, 999);

        //检查数据有效性
        protected bool CheckValue()
        {
            bool res = DecodeValue();
            if (!res)
            {
                HandleCheat();
            }
            return res;
        }

        //验证数据, 返回数据是否有效
        protected virtual bool DecodeValue()
        {
            return false;
        }

        //加密数据
        protected virtual void EncodeValue()
        {

        }

        private void HandleCheat()
        {
        }
    }
}
