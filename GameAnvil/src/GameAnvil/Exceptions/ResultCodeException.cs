/*
 * Exception carrying a result code as both a name and a number, which ToString shows ahead of the
 * standard exception text.
 */
using System;

namespace GameAnvil.Exceptions
{
    public sealed class ResultCodeException : Exception
    {
        private readonly string resultCodeString;
        private readonly int resultCodeInt;

        public ResultCodeException(string resultCodeString, int resultCodeInt)
        {
            this.resultCodeString = resultCodeString;
            this.resultCodeInt = resultCodeInt;
        }

        /// <summary>
        /// Needs an existing instance but ignores that instance's fields. The double cast unboxes
        /// the enum as int, so it throws InvalidCastException unless the enum's underlying type is
        /// int. A zero value always becomes ("Success", 0).
        /// </summary>
        public ResultCodeException MakeResultCodeException<TEnum>(TEnum value) where TEnum : Enum
        {
            var viaInt = (int) (object) value;
            return viaInt == 0 ? new ResultCodeException("Success", 0) : new ResultCodeException(value.ToString(), viaInt);
        }

        /// <summary>
        /// Example: name "Timeout" with code 3 gives "3:Timeout " followed by the base text.
        /// </summary>
        public override string ToString() => $"{resultCodeInt}:{resultCodeString} {base.ToString()}";
    }
}
