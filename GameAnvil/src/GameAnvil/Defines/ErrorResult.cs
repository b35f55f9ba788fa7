namespace GameAnvil.Defines
{
    /// <summary>
    /// Result code of a request together with the data taken from its response. The data is
    /// filled from the response even when the code is a failure.
    /// </summary>
    public readonly struct ErrorResult<TResultCode, TData> where TResultCode : struct, System.Enum
    {
        public TResultCode ErrorCode { get; }

        public TData Data { get; }

        internal ErrorResult(TResultCode errorCode, TData data)
        {
            ErrorCode = errorCode;
            Data = data;
        }

        public override string ToString() => $"{nameof(ErrorCode)}: {ErrorCode}, {nameof(Data)}: {Data}";
    }
}
