/*
 * Tests ValueTweener by recording every value it reports into a list, stepping frames through
 * StandIn and asserting on the values, the callbacks and whether the component still exists. A
 * tweener compared with null uses Unity's overloaded equality, which is true once the component is
 * destroyed, so that is how the tests see a tween that removed itself.
 */
using System.Collections.Generic;
using MTween;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TweenTests
    {
        /// <summary>
        /// Resets StandIn and adds an Engine object before the target, so each test starts from the
        /// same state.
        /// </summary>
        static GameObject Target()
        {
            StandIn.Reset();
            new GameObject("Engine").AddComponent<Engine>();
            return new GameObject("tween");
        }

        /// <summary>
        /// Creates the tweener without opening it; limit only matters to the LimitNumber modes.
        /// </summary>
        static ValueTweener Make(GameObject go, float dur, List<float> vals, EN_TweenerPlayMode mode = EN_TweenerPlayMode.Once, int limit = 0)
        {
            var tw = ValueTweener.CreateValueTweener(go.transform, dur, v => vals.Add(v));
            tw.play_mode = mode;
            tw.limit_number = limit;
            return tw;
        }

        // Once waits its delay, rises 0..1 over the duration, stays, calls back once each and goes.
        [Fact]
        public void OnceRunsDelayPlayStayAndCallbacks()
        {
            var go = Target();
            var vals = new List<float>();
            int starts = 0, overs = 0;
            var tw = Make(go, 1f, vals);
            tw.startDelay = 0.5f;
            tw.overStay = 0.5f;
            tw.start_call_back = () => starts++;
            tw.over_call_back = () => overs++;
            // Delay 0.5, duration 1 and overStay 0.5 put the start callback near 0.5 s and the
            // over callback near 0.5 + 1 + 0.5 = 2 s.
            float t0 = Time.time;
            tw.Open();
            Assert.True(StandIn.RunUntil(() => starts == 1));
            Assert.InRange(Time.time - t0, 0.45f, 0.6f);
            Assert.True(StandIn.RunUntil(() => overs == 1));
            Assert.InRange(Time.time - t0, 1.9f, 2.15f);
            Assert.Equal(1f, vals[vals.Count - 1]);
            for (int i = 1; i < vals.Count; i++)
            {
                Assert.True(vals[i] >= vals[i - 1]);
            }
            // One value a frame over the one-second play, so about 30 values at the 30 frames a
            // second that the ShowFPS test also expects.
            Assert.InRange(vals.Count, 29, 32);
            StandIn.Frames(3);
            Assert.Equal(1, starts);
            Assert.True(tw == null);
        }

        // What comes after the first pass reaches 1: a loop restarts low, a ping-pong comes back down.
        static float AfterPeak(List<float> vals)
        {
            // 0.999 allows for float rounding; a value must follow the peak, so callers must run
            // enough frames.
            int i = vals.FindIndex(v => v > 0.999f);
            Assert.True(i >= 0 && i + 1 < vals.Count);
            return vals[i + 1];
        }

        [Fact]
        public void LoopModesRestartOrReverseAndLimitsEnd()
        {
            var go = Target();
            var loop = new List<float>();
            Make(go, 0.2f, loop, EN_TweenerPlayMode.Loop).Open();
            StandIn.Frames(30);
            Assert.True(AfterPeak(loop) < 0.3f);

            go = new GameObject("pp");
            var pp = new List<float>();
            Make(go, 0.2f, pp, EN_TweenerPlayMode.PingPong).Open();
            StandIn.Frames(30);
            Assert.True(AfterPeak(pp) > 0.7f);

            go = new GameObject("ll");
            var ll = new List<float>();
            int llOver = 0;
            var t = Make(go, 0.2f, ll, EN_TweenerPlayMode.LimitNumberLoop, 2);
            t.over_call_back = () => llOver++;
            t.Open();
            StandIn.Frames(40);
            // Limit 2 in loop mode gives two peaks, one over callback and a final value of 1.
            Assert.Equal(1, llOver);
            Assert.True(AfterPeak(ll) < 0.3f);
            Assert.Equal(2, ll.FindAll(v => v > 0.999f).Count);
            Assert.Equal(1f, ll[ll.Count - 1]);

            go = new GameObject("lp");
            var lp = new List<float>();
            int lpOver = 0;
            t = Make(go, 0.2f, lp, EN_TweenerPlayMode.LimitNumberPingPong, 2);
            t.over_call_back = () => lpOver++;
            t.Open();
            StandIn.Frames(40);
            Assert.Equal(1, lpOver);
            Assert.True(AfterPeak(lp) > 0.7f);
            // Limit 2 in ping-pong mode ends on the way back down, at 0.
            Assert.Equal(0f, lp[lp.Count - 1]);
        }

        [Fact]
        public void IgnoredTimeScaleStillPlays()
        {
            var go = Target();
            Time.timeScale = 0;
            var scaled = new List<float>();
            Make(go, 0.1f, scaled).Open();
            var real = new List<float>();
            var tw = Make(new GameObject("real"), 0.1f, real);
            tw.ignore_time_scale = true;
            tw.Open();
            StandIn.Run(0.4);
            // Time.timeScale stays 0, so only the tweener ignoring it advances; TrueForAll is true
            // on an empty list, so the scaled one passes whether it reports zeros or nothing.
            Assert.Equal(1f, real[real.Count - 1]);
            Assert.True(scaled.TrueForAll(v => v == 0f));
        }

        // A replay and a kill stop the loop already running, so one value a frame and none after a kill.
        [Fact]
        public void ReplayAndKillStopTheRunningLoop()
        {
            var go = Target();
            var vals = new List<float>();
            var tw = Make(go, 0.5f, vals, EN_TweenerPlayMode.Loop);
            tw.Open();
            StandIn.Frames(3);
            tw.Open();
            // After one settling frame, five frames must add exactly five values, so the second
            // Open left a single loop running.
            StandIn.Frames(1);
            int n = vals.Count;
            StandIn.Frames(5);
            Assert.Equal(n + 5, vals.Count);

            tw.Kill();
            n = vals.Count;
            StandIn.Frames(10);
            Assert.Equal(n, vals.Count);
            Assert.True(tw == null);
        }

        [Fact]
        public void CreateRejectsBadInputAndClearsOlder()
        {
            var go = Target();
            var vals = new List<float>();
            // A null transform or a zero duration gives no tweener.
            Assert.Null(ValueTweener.CreateValueTweener(null, 1f, v => vals.Add(v)));
            Assert.Null(ValueTweener.CreateValueTweener(go.transform, 0f, v => vals.Add(v)));
            var first = Make(go, 1f, vals, EN_TweenerPlayMode.Loop);
            first.Open();
            // Passing false keeps older tweeners on the transform, so first survives the next
            // frame.
            var kept = ValueTweener.CreateValueTweener(go.transform, 1f, v => vals.Add(v), false);
            StandIn.Frames(1);
            Assert.True(first != null && kept != null);
            // Make uses the default, and one frame later both older tweeners are gone.
            var last = Make(go, 1f, vals);
            StandIn.Frames(1);
            Assert.True(first == null && kept == null);
            Assert.Same(last, go.GetComponent<ValueTweener>());
            // last was never opened, so an unchanged count shows the removed loop stopped too.
            int n = vals.Count;
            StandIn.Frames(5);
            Assert.Equal(n, vals.Count);
        }
    }
}
