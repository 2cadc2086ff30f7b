/*
 * Describes one service call and carries its result. The request is described by MethodName,
 * RestParams, Args, Url and OverrideUrlPolicy. Callers set DataFilledCompleted and ErrorOccurred
 * before sending. ClientRequestCompleted handles completion of both the GET and the POST, turns
 * the body into data through Json.NET, and then invokes exactly one of the two callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace Cyrabex.Common.ServiceCenter
{
    /// <summary>
    /// Describes one service call and receives its JSON reply into data.
    /// </summary>
    public class ActionResponse<T>
    {
        public ActionResponse()
        {
            // Created here so tasks can add entries such as access_token right after construction.
            RestParams = new Dictionary<string, string>();
        }

        public string MethodName { get; set; }
        public Dictionary<string, string> RestParams { get; set; }
        public string[] Args { get; set; }
        public string Url { get; set; }
        public bool OverrideUrlPolicy { get; set; }
        public T data { get; set; }
        public DataFilledCompletedHandler DataFilledCompleted;
        public ErrorHandler ErrorOccurred;

        /// <summary>
        /// Completion of both OpenReadAsync (GET) and UploadStringAsync (POST).
        /// </summary>
        public void ClientRequestCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var error = e.Error;
            // A transport error skips parsing and goes straight to ErrorOccurred.
            if (error == null)
            {
                try
                {
                    string json;
                    // GET completion carries a stream; any other argument type is cast as a POST
                    // result, and a wrong type throws InvalidCastException, which the catch turns
                    // into an error.
                    var read = e as OpenReadCompletedEventArgs;
                    if (read != null)
                    {
                        using (var reader = new StreamReader(read.Result))
                            json = reader.ReadToEnd();
                    }
                    else
                    {
                        json = ((UploadStringCompletedEventArgs)e).Result;
                    }
                    // A malformed body throws here and is reported through ErrorOccurred, leaving
                    // data unchanged.
                    data = JsonConvert.DeserializeObject<T>(json);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }
            // A callback that was never set is skipped, so the call then ends silently.
            if (error != null)
                ErrorOccurred?.Invoke(error);
            else
                DataFilledCompleted?.Invoke();
        }
    }
}
