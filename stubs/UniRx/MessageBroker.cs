// Engine stand-in (not Unity): UniRx MessageBroker (in-memory publish/subscribe by message type).
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class MessageBroker
    {
        public static readonly MessageBroker Default = new MessageBroker();

        private readonly Dictionary<Type, object> m_Channels = new Dictionary<Type, object>();

        private Subject<T> Channel<T>()
        {
            lock (m_Channels)
            {
                object s;
                if (!m_Channels.TryGetValue(typeof(T), out s)) m_Channels[typeof(T)] = s = new Subject<T>();
                return (Subject<T>)s;
            }
        }

        public void Publish<T>(T message) { Channel<T>().OnNext(message); }
        public IObservable<T> Receive<T>() { return Channel<T>(); }
    }
}
