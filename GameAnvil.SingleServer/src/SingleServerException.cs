/*
 * An exception carrying an ErrorCode that only its constructor sets and outside code can only
 * read.
 */
using GameAnvil.Defines;
using System;

namespace GameAnvil
{
    public class SingleServerException : Exception
    {
        public ErrorCode errorCode { get; private set; }

        public SingleServerException(ErrorCode errorCode)
        {
            this.errorCode = errorCode;
        }
    }
}
