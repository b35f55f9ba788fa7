/*
 * Wraps the payload a logout response carries, and its ToString prints only that payload.
 */
namespace GameAnvil.Defines
{
    public sealed class LogoutResult
    {
        public Payload Payload { get; }

        internal LogoutResult(Payload payload)
        {
            Payload = payload;
        }

        public override string ToString() => $"{nameof(Payload)}: {Payload}";
    }
}
