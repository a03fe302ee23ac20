/*
 * Uses the same scheme as IntMixer but for uint, except that the constructor runs the setter, so
 * the check values match the initial value from the start.
 */
using UnityEngine;

namespace com.engine
{
    public class UintMixer : BaseAttrMixer
    {

        protected uint encodeValue1;
        protected uint encodeValue2;

        private uint _value;

        public UintMixer(uint val = 0)
        {
            encodeValue1 = (uint)UnityEngine.Random.Range(1, 10000);
            encodeValue2 = (uint)UnityEngine.Random.Range(101, 999);

            Value = val;
        }


        //验证数据, 返回数据是否有效
        protected override bool DecodeValue()
        {
            // A zero value passes regardless of the check values, so 0 can never be rejected.
            return ((encodeValue1 == ((_value + RandomNumber2) << 4) + RandomNumber1
                && encodeValue2 == ((_value + RandomNumber1) << 2) + RandomNumber2 )
                || _value == 0);
        }

        //加密数据
        protected override void EncodeValue()
        {
            // Arithmetic wraps on overflow in the default unchecked context; encoding and checking
            // compute the same wrapped result, so large values still verify.
            encodeValue1 = ((_value + RandomNumber2) << 4) + RandomNumber1;
            encodeValue2 = ((_value + RandomNumber1) << 2) + RandomNumber2;
        }

        public uint Value
        {
            get
            {
                return CheckValue() ? _value : 0;
            }
            set
            {
                _value = value;
                EncodeValue();
            }
        }
    }
}
