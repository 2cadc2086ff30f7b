using Cyrabex.Common.ServiceCenter;

namespace Cyrabex.Common.CommonTasks
{
    public class BaseTask
    {
        public event UIEventEndHandler UIEventEnd;

        protected void OnProcessComplete(string message, string uiMessage, object response)
        {
            UIEventEnd?.Invoke(new UIEventHandlerArgs { Message = message, UIMessage = uiMessage, Response = response });
        }

        /// <summary>
        /// GETs the response's method with the token; done runs once data is filled, a failed call
        /// ends the task with ExceptionMessage.
        /// </summary>
        protected void Get<T>(ActionResponse<T> response, string token, DataFilledCompletedHandler done)
        {
            response.RestParams["access_token"] = token;
            response.DataFilledCompleted = done;
            response.ErrorOccurred = ex => OnProcessComplete(string.Empty, CommonAccess.ExceptionMessage, response);
            ServiceCallManager.GetData(response);
        }
    }
}
