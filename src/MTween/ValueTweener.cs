/*
 * Turns tween progress into a value from a motion formula and pushes that value to an
 * OnValueChange delegate each frame. Instances are created on a transform by CreateValueTweener or
 * configured through SetProperty, and started with Open. They destroy themselves when the tween
 * ends or is killed.
 */
using UnityEngine;
using System;

namespace MTween
{
    public class ValueTweener : BaseTweener
    {
        /// 起始值
        public float startValue;

        /// 速度
        public float speed;

        /// 速度的加速度
        public float addSpeed;

        /// 动作时长
        public float duration;



        // 动作开始前等待的时间
        public float startDelay;

        // 动作结束后停留的时间
        public float overStay;

        // 动画模式
        public EN_TweenerPlayMode play_mode;

        // 计数器
        public int limit_number;



        // 是否忽略TimeScale 的影响
        public bool ignore_time_scale;


        /// <summary>
        /// Receives the computed value, not the raw 0-to-1 progress.
        /// </summary>
        public delegate void EventValueChange(float _value);
        /// 根据数值主动刷新外部的数据
        public EventValueChange OnValueChange;

        /// 回调 动画开始
        public Action start_call_back;

        /// 回调 动画结束
        public Action over_call_back;


        protected override void Init()
        {

        }

        protected override void ChangeValue(float _prossValue)
        {
            if (OnValueChange != null)
            {
                // Progress is scaled back to elapsed time before the formula is applied; in a
                // reverse pass, time runs back toward 0.
                float curValue = GetTargetPos(startValue, speed, addSpeed, _prossValue * duration);
                OnValueChange(curValue);
            }
        }

        protected override void Resume()
        {
            // Destroying the component is the only cleanup. Its OnDisable stops the coroutine
            // running on Engine.
            UnityEngine.Object.Destroy(this);
        }


        /// <summary>
        /// 创建一个动画(只负责计算数值  外部计算角度和位置)
        /// </summary>
        /// <param name="_eventValueChange"> 动画进度值发生改变时调用</param>
        public static ValueTweener CreateValueTweener(Transform _tr, float _duration, EventValueChange _eventValueChange, bool _is_clear = true)
        {
            // Returns null for a missing transform or a non-positive duration, so callers must
            // check the result.
            if (_tr == null || _duration <= 0) { return null; }
            if (_is_clear)
            {
                // With _is_clear, every ValueTweener already on the object is destroyed first.
                KillValueTweener(_tr);
            }

            ValueTweener tween = _tr.gameObject.AddComponent<ValueTweener>();
            tween.startValue = 0;
            // A speed of 1/duration with no acceleration makes the value equal the progress:
            // duration 2 at progress 0.5 gives t = 1 and a value of 0.5. The tween does not play
            // until Open is called, and play_mode keeps its default, Once.
            tween.speed = 1 / _duration;
            tween.addSpeed = 0;
            tween.duration = _duration;
            tween.OnValueChange = _eventValueChange;
            return tween;
        }


        /// <summary>
        /// 结束并销毁目标 Tr 对象身上的动画组件
        /// </summary>
        /// <param name="_tr"></param>
        public static void KillValueTweener(Transform _tr)
        {
            if (_tr == null) { return; }
            ValueTweener[] tweens = _tr.GetComponents<ValueTweener>();
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].Kill();
            }
        }


        /// <summary>
        /// Open can be called again to restart from the beginning, because PlayTween stops any
        /// running coroutine.
        /// </summary>
        public void Open()
        {
            // Guards the division by duration inside the progress computation.
            if (duration <= 0)
            {
                Debug.LogError("动作数据不合法!!!");
                return;
            }
            PlayTween(play_mode, duration, startDelay, overStay, limit_number, start_call_back, over_call_back, ignore_time_scale);
        }

        public void Kill()
        {
            // Kill skips over_call_back; only a tween that reaches its end fires it.
            Resume();
        }

        public void SetProperty
        (
            float _value_start,
            float _value_speed,
            float _value_addSpeed,
            float _duration,
            EventValueChange _eventValueChange

        )
        {
            startValue = _value_start;
            speed = _value_speed;
            addSpeed = _value_addSpeed;

            duration = _duration;
            OnValueChange = _eventValueChange;
        }



        // 应用匀减速运动公式  计算速度改变, 位移的计算
        private float GetTargetPos
        (
            float _s0,      // 起始的位置
            float _v0,      // 开始时的速度
            float _a,       // 速度的变化  正数匀加速  或者 负数匀减速
            float _t        // 根据开始速度和改变量  计算移动的距离
        )
        {

            if (_t <= 0)
            {
                return _s0;
            }


            // 计算匀加速运动后的末速度
            float vt = _v0 + _a * _t;
            // 计算匀加速运动的平均速度
            float avg_v = (vt + _v0) / 2;
            // 计算匀加速运动的位移值   s = v*t
            float dis_length = avg_v * _t;

            // For example, start 0, speed 10, acceleration -4 and t = 2 give vt = 2, an average of
            // 6, and a result of 12.
            float result = _s0 + dis_length;

            return result;
        }
    }
}
