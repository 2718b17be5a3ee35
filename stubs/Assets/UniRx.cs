// Stand-in for UniRx: frame, interval and timer streams driven by the engine stand-in's frame
// loop (game time), value-change polling, ReactiveProperty, web loads answered on the loop, and
// AddTo, which disposes a subscription when its component's object is destroyed.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityStub;

namespace UniRx
{
    public static class Disposable
    {
        public static readonly IDisposable Empty = new EmptyDisposable();
        sealed class EmptyDisposable : IDisposable { public void Dispose() { } }
    }

    sealed class Stream<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public Stream(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
    }

    sealed class Observer<T> : IObserver<T>
    {
        readonly Action<T> next;
        readonly Action<Exception> error;
        public Observer(Action<T> next, Action<Exception> error) { this.next = next; this.error = error; }
        public void OnNext(T value) => next(value);
        public void OnError(Exception e) { if (error != null) error(e); else throw e; }
        public void OnCompleted() { }
    }

    public static class Observable
    {
        public static IObservable<long> EveryUpdate() => Frames(false);
        public static IObservable<long> EveryGameObjectUpdate() => Frames(false);
        public static IObservable<long> EveryFixedUpdate() => Frames(true);

        static IObservable<long> Frames(bool isFixed) => new Stream<long>(o =>
        {
            long n = 0;
            return Engine.AddTicker(() => { o.OnNext(n++); return true; }, isFixed);
        });

        /// <summary>Emits every period of game time, first after one period.</summary>
        public static IObservable<long> Interval(TimeSpan period) => new Stream<long>(o =>
        {
            float p = (float)period.TotalSeconds, next = Time.time + p;
            long n = 0;
            return Engine.AddTicker(() =>
            {
                if (Time.time >= next) { next = Math.Max(next + p, Time.time); o.OnNext(n++); }
                return true;
            });
        });

        public static IObservable<long> Timer(TimeSpan dueTime) => new Stream<long>(o =>
        {
            float at = Time.time + (float)dueTime.TotalSeconds;
            return Engine.AddTicker(() =>
            {
                if (Time.time < at) return true;
                o.OnNext(0);
                return false;
            });
        });

        public static IObservable<long> TimerFrame(int dueTimeFrameCount) => new Stream<long>(o =>
        {
            int at = Time.frameCount + dueTimeFrameCount;
            return Engine.AddTicker(() =>
            {
                if (Time.frameCount < at) return true;
                o.OnNext(0);
                return false;
            });
        });

        /// <summary>Emits the current value at once, then each frame the value differs.</summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector) =>
            new Stream<TProperty>(o =>
            {
                var last = propertySelector(source);
                o.OnNext(last);
                return Engine.AddTicker(() =>
                {
                    // The source is read every frame even after it is destroyed, while UniRx's
                    // version completes once a Unity object source is gone.
                    var now = propertySelector(source);
                    if (!EqualityComparer<TProperty>.Default.Equals(now, last)) { last = now; o.OnNext(now); }
                    return true;
                });
            });
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T>(onNext, null));
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) => source.Subscribe(new Observer<T>(onNext, onError));
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            var trigger = component.gameObject.GetComponent<DisposeOnDestroy>() ?? component.gameObject.AddComponent<DisposeOnDestroy>();
            trigger.disposables.Add(disposable);
            return disposable;
        }
    }

    public class DisposeOnDestroy : MonoBehaviour
    {
        internal readonly List<IDisposable> disposables = new List<IDisposable>();
        void OnDestroy() => disposables.ForEach(d => d.Dispose());
    }

    public class ReactiveProperty<T> : IObservable<T>
    {
        T value;
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        public ReactiveProperty(T initialValue) { value = initialValue; }
        public T Value
        {
            get => value;
            set { if (!EqualityComparer<T>.Default.Equals(this.value, value)) SetValueAndForceNotify(value); }
        }
        public void SetValueAndForceNotify(T value)
        {
            this.value = value;
            foreach (var o in observers.ToArray()) o.OnNext(value);
        }
        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            observer.OnNext(value);
            return new Unsubscriber(() => observers.Remove(observer));
        }
        sealed class Unsubscriber : IDisposable
        {
            readonly Action a;
            public Unsubscriber(Action a) { this.a = a; }
            public void Dispose() => a();
        }
    }

    /// <summary>Web loads run off the loop and answer on it, like UniRx's main-thread scheduler.</summary>
    public static class ObservableWWW
    {
        /// <summary>
        /// Calls give up after ten seconds here, while UniRx's WWW loads have no such limit.
        /// </summary>
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public static IObservable<WWW> GetWWW(string url) => OnLoop(() => Task.Run(() => new WWW(url)), w => w.error);

        /// <summary>Posts the body; the answer text arrives on the loop, a failed call as an error.</summary>
        public static IObservable<string> Post(string url, byte[] postData, Dictionary<string, string> headers = null) =>
            OnLoop(async () =>
            {
                var content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var h in headers) content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                var answer = await http.PostAsync(url, content);
                answer.EnsureSuccessStatusCode();
                return Encoding.UTF8.GetString(await answer.Content.ReadAsByteArrayAsync());
            }, _ => null);

        static IObservable<T> OnLoop<T>(Func<Task<T>> start, Func<T, string> error) => new Stream<T>(o =>
        {
            var task = start();
            return Engine.AddTicker(() =>
            {
                // A frame waits a little for the answer, as a device's frames take real time.
                if (!((IAsyncResult)task).AsyncWaitHandle.WaitOne(20)) return true;
                if (task.IsFaulted) o.OnError(task.Exception.GetBaseException());
                else if (error(task.Result) != null) o.OnError(new Exception(error(task.Result)));
                else o.OnNext(task.Result);
                return false;
            });
        });
    }
}
