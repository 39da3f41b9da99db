/*
 * Adapts a Func delegate to IConverter, so Convert just returns func applied to its input.
 */
using System;

namespace Common
{
    public class ConverterLambda<TIn, TOut> : IConverter<TIn, TOut>
    {
        private readonly Func<TIn, TOut> func;
        public ConverterLambda(Func<TIn, TOut> func)
        {
            this.func = func;
        }
        public TOut Convert(TIn obj)
        {
            return func(obj);
        }
    }
}
