namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs
{
    /// <summary>The four log levels that SimpleLoger writes.</summary>
    interface ILoger
    {
        void Debug(object msg);

        void Warn(object msg);

        void Info(object msg);

        void Error(object msg);
    }
}
