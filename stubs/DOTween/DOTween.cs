// Replaces DOTween (DG.Tweening): a small working tween engine, only what the game calls.
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        InOutQuad
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum LogBehaviour
    {
        ErrorsOnly
    }

    /// <summary>
    /// A tween is its own wait for completion.
    /// </summary>
    public abstract class Tween : CustomYieldInstruction
    {
        internal float duration, elapsed, start;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool relative, begun, done;

        internal abstract bool alive { get; }

        // time: from 0 to duration, into one play.
        internal abstract void Render(float time);

        public Tween SetRelative() => With(() => relative = true);

        public Tween SetEase(Ease ease) => With(() => this.ease = ease);

        public Tween SetLoops(int loops, LoopType loopType) => With(() => (this.loops, this.loopType) = (loops, loopType));

        public override bool keepWaiting => !done;

        public CustomYieldInstruction WaitForCompletion() => this;

        Tween With(Action set)
        {
            set();
            return this;
        }

        internal void Advance(float deltaTime)
        {
            elapsed += deltaTime;
            var total = loops < 0 ? float.PositiveInfinity : loops * duration;
            var time = MathF.Min(elapsed, total);
            var loop = duration > 0 ? MathF.Floor(time / duration) : 0;
            loop = loops > 0 ? MathF.Min(loop, loops - 1) : loop;
            var local = time - loop * duration;
            Render(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - local : local);
            done = elapsed >= total;
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Object target;
        readonly Func<bool, Action<float>> begin;
        Action<float> apply;

        // begin(relative) reads the start value and gives what sets the value for an eased fraction.
        internal Tweener(Object target, float duration, Func<bool, Action<float>> begin)
        {
            (this.target, this.duration, this.begin) = (target, duration, begin);
            DOTween.Play(this);
        }

        internal override bool alive => target is null || target;

        internal override void Render(float time)
        {
            apply = begun ? apply : begin(relative);
            begun = true;
            var k = duration > 0 ? time / duration : 1;
            apply(ease == Ease.OutQuad ? 1 - (1 - k) * (1 - k) : k < 0.5f ? 2 * k * k : 1 - 2 * (1 - k) * (1 - k));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> tweens = new();
        float lastAppended;

        internal override bool alive => tweens.All(t => t.alive);

        internal override void Render(float time)
        {
            tweens.Where(t => t.begun || time >= t.start).ToList().ForEach(t => t.Render(Math.Clamp(time - t.start, 0, t.duration)));
        }

        public Sequence Append(Tween tween) => Insert(lastAppended = duration, tween);

        public Sequence Join(Tween tween) => Insert(lastAppended, tween);

        public Sequence Insert(float atPosition, Tween tween)
        {
            DOTween.tweens.Remove(tween);
            tween.start = atPosition;
            tweens.Add(tween);
            duration = MathF.Max(duration, atPosition + tween.duration);
            return this;
        }

        public float Duration() => duration;
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new();
        static Driver driver;

        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) => Play(null);

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
            ShortcutExtensions.Vector(null, getter, setter, endValue, duration);

        public static Sequence Sequence() => (Sequence)Play(new Sequence());

        internal static Tween Play(Tween tween)
        {
            if (!driver)
            {
                driver = new GameObject("[DOTween]").AddComponent<Driver>();
                Object.DontDestroyOnLoad(driver);
            }
            if (tween != null)
            {
                tweens.Add(tween);
            }
            return tween;
        }

        sealed class Driver : MonoBehaviour
        {
            void Update()
            {
                foreach (var tween in tweens.ToList())
                {
                    if (tween.alive)
                    {
                        tween.Advance(Time.deltaTime);
                    }
                    else
                    {
                        tween.done = true;
                    }
                    if (tween.done)
                    {
                        tweens.Remove(tween);
                    }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            Vector(target, () => target.position, v => target.position = new Vector3(v.x, target.position.y, target.position.z), Vector3.right * endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            Vector(target, () => target.position, v => target.position = new Vector3(target.position.x, v.y, target.position.z), Vector3.up * endValue, duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = new Vector3(target.localScale.x, v.y, target.localScale.z), Vector3.up * endValue, duration);

        public static Tweener DOIntensity(this Light target, float endValue, float duration) =>
            Vector(target, () => Vector3.one * target.intensity, v => target.intensity = v.x, Vector3.one * endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            Turn(target, () => Quaternion.Euler(endValue.x, endValue.y, endValue.z), duration);

        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration) =>
            Turn(target, () => Quaternion.LookRotation(towards - target.position), duration);

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato) => new(target, duration, _ =>
        {
            var from = target.localScale;
            return k => target.localScale = from + punch * MathF.Sin(2 * MathF.PI * vibrato * k) * (1 - k);
        });

        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration) => new(target, duration, _ =>
        {
            var from = target.localPosition;
            return k => target.localPosition = from + (endValue - from) * k + Vector3.up * jumpPower * MathF.Abs(MathF.Sin(MathF.PI * numJumps * k));
        });

        internal static Tweener Vector(Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) => new Tweener(target, duration, relative =>
        {
            var from = getter();
            var to = relative ? from + endValue : endValue;
            return k => setter(from + (to - from) * k);
        });

        static Tweener Turn(Transform target, Func<Quaternion> end, float duration) => new Tweener(target, duration, _ =>
        {
            var (from, to) = (target.rotation, end());
            return k => target.rotation = Quaternion.Slerp(from, to, k);
        });
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// Basics imports this namespace, so it holds one type.
    /// </summary>
    public struct VectorOptions
    {
    }
}
