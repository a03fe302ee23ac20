/*
 * Stores an int with two check values derived from it; the getter returns 0 whenever they no
 * longer match.
 */
using UnityEngine;

namespace com.engine
{
    public class IntMixer : BaseAttrMixer
    {

        protected int encodeValue1;
        protected int encodeValue2;

        private int _value;

        public IntMixer()
        {
            encodeValue1 = UnityEngine.Random.Range(1, 10000);
            // These random values are not derived from _value; they pass only because _value
            // starts at 0, which always verifies.
            encodeValue2 = UnityEngine.Random.Range(101, 999);
        }


        //验证数据, 返回数据是否有效
        protected override bool DecodeValue()
        {
            return ((encodeValue1 == ((_value + (int)RandomNumber2) << 4) + (int)RandomNumber1
                && encodeValue2 == ((_value + (int)RandomNumber1) << 2) + (int)RandomNumber2)
                || _value == 0);
        }

        //加密数据
        protected override void EncodeValue()
        {
            // For example, with RandomNumber1 500, RandomNumber2 200 and value 3: (203<<4)+500 =
            // 3748 and (503<<2)+200 = 2212.
            encodeValue1 = ((_value + (int)RandomNumber2) << 4) + (int)RandomNumber1;
            encodeValue2 = ((_value + (int)RandomNumber1) << 2) + (int)RandomNumber2;
        }

        public int Value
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
