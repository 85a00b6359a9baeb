/*
 * Outcomes of API calls; _reportError treats every value except Ok as a failure.
 */
namespace PhishNotify.Core
{
    public enum OperationResult
    {
        Ok,
        NetworkError,
        InvalidKey,
        InvalidParameters,
        UnknownPhisihingId,
        Unknown
    }
}
