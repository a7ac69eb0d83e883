/*
 * Names three message states: waiting, sent and acknowledged.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Models
{
    public enum MessageStatus
    {
        Waiting,
        Sent,
        Ack
    }
}
