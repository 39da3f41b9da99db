using System;
using System.Collections.Generic;
using System.Linq;
using Common.CompositeEvents;

namespace Common
{
    /// <summary>
    /// The program's service registry: modules register their services at start-up and any code
    /// later takes them by type. Also holds the one event aggregator of the program.
    /// </summary>
    public class Workflow
    {
        private static readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();

        public static CompositeEventAggregator EventAggregator { get; } = new CompositeEventAggregator();

        /// <summary>
        /// Registers the instance under T, replacing any instance registered under T before.
        /// </summary>
        public static void RegisterInstance<T>(T instance)
        {
            lock (Instances)
                Instances[typeof(T)] = instance;
        }

        /// <summary>
        /// The instance registered under T, else the one registered instance that is a T. A
        /// concrete class that nothing registered is created anew through its parameterless
        /// constructor (not kept: register it to share it); otherwise the result is null.
        /// </summary>
        public static T Get<T>()
        {
            if (TryGetRegistered(out T instance))
                return instance;

            Type type = typeof(T);
            if (type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                return (T)Activator.CreateInstance(type);

            return default(T);
        }

        /// <summary>
        /// Like Get but for registered instances only; throws when none is registered as a T.
        /// </summary>
        public static T GetOrThrow<T>()
        {
            if (TryGetRegistered(out T instance))
                return instance;

            throw new InvalidOperationException($"No instance of {typeof(T).FullName} is registered in {nameof(Workflow)}.");
        }

        private static bool TryGetRegistered<T>(out T instance)
        {
            lock (Instances)
            {
                if (Instances.TryGetValue(typeof(T), out object registered))
                {
                    instance = (T)registered;
                    return true;
                }

                List<T> assignable = Instances.Values.OfType<T>().Distinct().ToList();
                if (assignable.Count == 1)
                {
                    instance = assignable[0];
                    return true;
                }
            }

            instance = default(T);
            return false;
        }
    }
}
