namespace Cyrabex.Common.CommonTasks
{
    /// <summary>
    /// Outcome of a task: Message is "success" on success; otherwise UIMessage says what went wrong.
    /// </summary>
    public class UIEventHandlerArgs
    {
        public string Message { get; set; }
        public string UIMessage { get; set; }
        public object Response { get; set; }
    }
}
