/*
 * Keeps static registries of view-model constructors keyed by model type, one registry per
 * constructor arity, and builds a view model by looking up the delegate for the model type and
 * invoking it with the given arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Common
{
    public class ViewModelFactory
    {
        /// <summary>
        /// The static constructor runs first, so all three registries exist before any registration
        /// or lookup.
        /// </summary>
        static ViewModelFactory()
        {
            _contructors = new Dictionary<Type, object>();
            _contructorsWithOneParam = new Dictionary<Type, object>();
            _contructorsWithTwoParams = new Dictionary<Type, object>();
        }

        /// <summary>
        /// Delegates are stored as object because each has a different generic type; the lookup
        /// casts them back.
        /// </summary>
        private static Dictionary<Type, object> _contructors;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterViewModel<T>(Func<T, ViewModelBase<T>> viewModelContructor)
        {
            // Only typeof(T) is the key, so each registry holds at most one constructor per model
            // type.
            _contructors.AddOrSet(typeof(T), viewModelContructor);
        }

        private static Dictionary<Type, object> _contructorsWithOneParam;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterViewModel<T, TParam1>(Func<T, TParam1, ViewModelBase<T>> viewModelContructor)
        {
            _contructorsWithOneParam.AddOrSet(typeof(T), viewModelContructor);
        }

        private static Dictionary<Type, object> _contructorsWithTwoParams;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterViewModel<T, TParam1, TParam2>(Func<T, TParam1, TParam2, ViewModelBase<T>> viewModelContructor)
        {
            _contructorsWithTwoParams.AddOrSet(typeof(T), viewModelContructor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ViewModelBase<T> GetViewModel<T>(T model)
        {
            // Lookup uses only the model type, so a type registered with extra parameters is found
            // only through the GetViewModel overload of the same arity.
            return _contructors.GetValue(typeof(T)).Cast<Func<T, ViewModelBase<T>>>()(model);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ViewModelBase<T> GetViewModel<T, TParam1>(T model, TParam1 param1)
        {
            return _contructorsWithOneParam.GetValue(typeof(T)).Cast<Func<T, TParam1, ViewModelBase<T>>>()(model, param1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ViewModelBase<T> GetViewModel<T, TParam1, TParam2>(T model, TParam1 param1, TParam2 param2)
        {
            return _contructorsWithTwoParams.GetValue(typeof(T)).Cast<Func<T, TParam1, TParam2, ViewModelBase<T>>>()(model, param1, param2);
        }
    }

}
