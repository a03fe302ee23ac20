/*
 * Drives a tween through three phases in one coroutine: it waits startDelay_time, then calls
 * ChangeValue each frame with progress from 0 to 1 (or back) according to the play mode, then
 * waits overStay_time before firing the end callback and Resume. Subclasses hook in through Init
 * on enable, ChangeValue per frame, and Resume at the end or when stopped. Time comes from
 * Time.deltaTime or, when ignoring time scale, from differences in Time.realtimeSinceStartup.
 */
using System;
using System.Collections;
using UnityEngine;

namespace MTween
{

    // 动画模式
    public enum EN_TweenerPlayMode { Once, Loop, PingPong, LimitNumberLoop, LimitNumberPingPong }

    /// <summary>
    /// Subclasses supply Init, ChangeValue and Resume. The coroutine runs on Engine.instance, not
    /// on this component, so a replay and OnDisable stop it through the kept Coroutine.
    /// </summary>
    public abstract class BaseTweener : MonoBehaviour
    {

        /// 动画模式
        private EN_TweenerPlayMode mode_play;

        /// 动画时长
        private float dur_time;

        // 动作开始前等待的时间
        private float startDelay_time;

        // 动作结束后停留的时间
        private float overStay_time;

        /// 动画开始  外部回调
        private Action start_callback;
        /// 动画结束  外部回调
        private Action over_callback;

        /// <summary>
        /// True from the coroutine's first step until it ends or is stopped; OnDisable and
        /// PlayTween use it to decide whether a coroutine needs stopping.
        /// </summary>
        private bool is_playing = false;

        /// <summary>
        /// When false, ChangeValue receives 1 minus progress, so the pass runs from 1 back to 0.
        /// </summary>
        private bool is_plus = true;      // 动画方向

        private bool is_ignore_timeScale;       // 是否忽略TimeScale的影响  true:  不受影响   false:  受影响

        /// <summary>
        /// Counts the passes left in the limited modes, decreasing at each completed pass.
        /// </summary>
        private int number_limit;

        private Coroutine tween_coroutine;

        protected virtual void Init() { }

        protected virtual void ChangeValue(float _prossValue) { }

        protected virtual void Resume() { }

        void OnEnable()
        {
            Init();
        }


        void OnDisable()
        {
            if (is_playing)
            {
                // Stopping here skips the end callback, but Resume still runs.
                is_playing = false;
                Engine.instance.StopCoroutine(tween_coroutine);
                Resume();
            }
        }



        protected void PlayTween(EN_TweenerPlayMode _mode_play, float _duration, float _start_delayTime, float _over_stayTime, int _limitNumber, Action _start_callback, Action _over_callback, bool _is_ignoreTimeScale)
        {
            if (is_playing)
            {
                // A replay stops the old coroutine without calling Resume, then restarts with
                // is_plus reset to forward.
                Engine.instance.StopCoroutine(tween_coroutine);
            }

            mode_play = _mode_play;
            dur_time = _duration;
            startDelay_time = _start_delayTime;
            overStay_time = _over_stayTime;
            number_limit = _limitNumber;
            start_callback = _start_callback;
            over_callback = _over_callback;
            is_ignore_timeScale = _is_ignoreTimeScale;
            is_plus = true;
            tween_coroutine = Engine.instance.StartCoroutine(IETween());
        }



        protected IEnumerator IETween()
        {
            is_playing = true;
            // One timestamp is shared by all three phases, so in real-time mode each phase
            // continues counting from where the previous one stopped.
            float lastFrameTime = Time.realtimeSinceStartup;
            float _waitTime;

            // 等待动画尚未开始前 等待的时间
            _waitTime = 0;
            while (true)
            {
                if (is_ignore_timeScale)
                {
                    _waitTime += (Time.realtimeSinceStartup - lastFrameTime);
                    lastFrameTime = Time.realtimeSinceStartup;
                }
                else
                {
                    _waitTime += Time.deltaTime;
                }
                if (_waitTime >= startDelay_time)
                {
                    break;
                }
                // Each wait loop adds the frame's time and checks before yielding, so a delay of 0
                // passes within the same frame.
                yield return new WaitForEndOfFrame();
            }


            // 动画开始
            if (start_callback != null)
            {
                start_callback();
                start_callback = null;
            }


            // 计算动画进度
            float pross;
            float cost_time = 0;
            while (true)
            {
                if (is_ignore_timeScale)
                {
                    cost_time += (Time.realtimeSinceStartup - lastFrameTime);
                    lastFrameTime = Time.realtimeSinceStartup;
                }
                else
                {
                    cost_time += Time.deltaTime;
                }

                // Clamp01 holds any overshoot from the last frame at 1, so a completed pass ends
                // on exactly 1, or exactly 0 in reverse.
                pross = Mathf.Clamp01(cost_time / dur_time);
                if (is_plus)
                {
                    ChangeValue(pross);
                }
                else
                {
                    ChangeValue(1 - pross);
                }


                if (pross >= 1)
                {
                    bool isOver = false;
                    switch (mode_play)
                    {
                        case EN_TweenerPlayMode.Once:
                            {
                                isOver = true;
                            }
                            break;

                        // Loop and PingPong restart from 0 indefinitely; the coroutine then ends
                        // only through OnDisable or a replay.
                        case EN_TweenerPlayMode.Loop:
                            {
                                cost_time = 0;
                            }
                            break;

                        case EN_TweenerPlayMode.PingPong:
                            {
                                is_plus = !is_plus;
                                cost_time = 0;
                            }
                            break;

                        case EN_TweenerPlayMode.LimitNumberLoop:
                            {
                                // Each completed pass uses one count. With number_limit 3, passes
                                // one and two restart and the third ends; a limit of 0 or 1 gives
                                // a single pass.
                                number_limit -= 1;
                                if (number_limit > 0)
                                {
                                    cost_time = 0;
                                }
                                else
                                {
                                    isOver = true;
                                }
                            }
                            break;

                        case EN_TweenerPlayMode.LimitNumberPingPong:
                            {
                                number_limit -= 1;
                                if (number_limit > 0)
                                {
                                    // With a limit of 2, the tween runs forward once, then back
                                    // once, and ends on 0.
                                    is_plus = !is_plus;
                                    cost_time = 0;
                                }
                                else
                                {
                                    isOver = true;
                                }
                            }
                            break;
                    }
                    if (isOver)
                    {
                        break;
                    }
                }
                yield return new WaitForEndOfFrame();
            }


            // 动画结束后  停留的时间
            _waitTime = 0;
            while (true)
            {
                if (is_ignore_timeScale)
                {
                    _waitTime += (Time.realtimeSinceStartup - lastFrameTime);
                    lastFrameTime = Time.realtimeSinceStartup;
                }
                else
                {
                    _waitTime += Time.deltaTime;
                }
                if (_waitTime >= overStay_time)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }

            if (over_callback != null)
            {
                over_callback();
                // Both callbacks are cleared once fired, so each fires at most once per PlayTween.
                over_callback = null;
            }

            Resume();
            is_playing = false;
        }
    }
}
