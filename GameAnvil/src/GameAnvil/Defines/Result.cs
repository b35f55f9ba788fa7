/*
 * Shorthand for building an ErrorResult from a result-code enum and its data; the struct and Enum
 * constraints keep the code a value-type enum.
 */
using System.Runtime.CompilerServices;

namespace GameAnvil.Defines
{
    public static class Result
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static ErrorResult<TResultCode, TData> New<TResultCode, TData>(TResultCode resultCode, TData data) 
            where TResultCode : struct, System.Enum
            => new (resultCode, data);
    }
}
