/*
 * Wraps an HTTP.Request with fixed settings (ten-second timeout, no cache, gzip accepted, cookies
 * enabled, at most three redirects) and funnels completion into success and failure callbacks. The
 * main constructor prefixes the path with the fixed API base address and adds a User-Agent built
 * from device information plus an optional Token header; the second constructor uses the URI as
 * given. Send stores the callbacks, and OnDone turns a missing response or non-OK status into an
 * exception so that every failure reaches the fail callback.
 */
using UnityEngine;
using System.Collections.Generic;

using HTTP;

public class Request
{
    public enum RequestMethod
    {
        Method_Get,
        Method_Post,
        Method_Put,
        Method_Delete,
    }

    private HTTP.Request _request;
    private System.Action<HTTP.Request> onRequestSuccess;
    private System.Action<HTTP.Request> onRequestFail;

    public Request(string uri, RequestMethod method,
                    byte[] contents = null,
                    Dictionary<string, string> postData = null,
                    Dictionary<string, byte[]> binaryData = null,
                    string session = null )
    {
        // POST builds a form from the optional string and binary fields. Other methods create a
        // request with no body, using the verb from GetMethodName.
        if ( method == RequestMethod.Method_Post  )
        {
            WWWForm formData = new WWWForm();
            if ( postData != null )
            {
                foreach( KeyValuePair<string, string> kvp in postData )
                {
                    formData.AddField(kvp.Key, kvp.Value);
                }
            }

            if ( binaryData != null )
            {
                foreach( KeyValuePair<string, byte[]> kvp in binaryData )
                {
                    formData.AddBinaryData(kvp.Key, kvp.Value);
                }
            }

            _request = new HTTP.Request( "http://gameapi.example/" + uri , formData);
        }else{
            _request = new HTTP.Request( GetMethodName(method) , "http://gameapi.example/" + uri);
        }

        string agentInfo = string.Format("Maruko ({0},{1}, {2})" , SystemInfo.deviceType, SystemInfo.operatingSystem, SystemInfo.deviceModel);
        _request.headers.Add("User-Agent", agentInfo);
        if ( !string.IsNullOrEmpty(session) )
        {
            _request.headers.Add("Token", session);
        }

        // Raw bytes are assigned after construction; NetApiManager passes its JSON body here with
        // no form fields.
        if ( contents != null )
        {
            _request.Bytes = contents;
        }

        _request.timeout = 10f;
        _request.useCache = false;
        _request.acceptGzip = true;
        _request.enableCookies = true;
        _request.maximumRedirects = 3;
    }

    /// <summary>
    /// Uses the URI as given, with no base prefix, User-Agent or Token header, and defaults to GET.
    /// </summary>
    public Request( string uri , RequestMethod method = RequestMethod.Method_Get)
    {
        _request = new HTTP.Request( GetMethodName(method) , uri);
        _request.timeout = 10f;
        _request.useCache = false;
        _request.acceptGzip = true;
        _request.enableCookies = true;
        _request.maximumRedirects = 3;
    }

    public float Progress
    {
        get
        {
            return _request.Progress;
        }
    }

    public Coroutine Send()
    {
        return Send(null, null);
    }

    /// <summary>
    /// The same callback handles both outcomes, so it has to check exception itself.
    /// </summary>
    public Coroutine Send( System.Action<HTTP.Request> onDone)
    {
        return Send( onDone , onDone);
    }

    public Coroutine Send( System.Action<HTTP.Request> onSuccess , System.Action<HTTP.Request> onFail )
    {
        onRequestSuccess = onSuccess;
        onRequestFail = onFail;

        // The library calls OnDone, which picks one of the stored callbacks. Calling Send again on
        // the same object replaces them.
        return _request.Send(OnDone);
    }

    private void OnDone( HTTP.Request finishedRequest )
    {
        // A non-OK status with no library exception gets a new exception naming the status, or
        // "none" when no response arrived, so the code below treats it as a failure.
        if (finishedRequest.response == null || finishedRequest.response.status != Constants.Response_Status_OK )
        {
            if ( finishedRequest.exception == null )
            {
                finishedRequest.exception = new System.Exception("Response Error:" + (finishedRequest.response != null ? finishedRequest.response.status.ToString() : "none"));
            }
        }

        if ( finishedRequest.exception != null )
        {
            if ( onRequestFail != null)
            {
                onRequestFail(finishedRequest);
            }

            return;
        }

        if ( onRequestSuccess != null )
        {
            onRequestSuccess(finishedRequest);
        }
    }

    public string Text
    {
        get
        {
            return _request.response.Text;
        }
    }

    public System.Exception exception
    {
        get
        {
            return _request.exception;
        }
    }

    public AssetBundleCreateRequest GetAssetBundle()
    {
        return _request.response.AssetBundleCreateRequest();
    }

    /// <summary>
    /// Method_Post reaches POST through the default branch.
    /// </summary>
    private static string GetMethodName( RequestMethod method )
    {
        string methodName = null;
        switch( method )
        {
            case RequestMethod.Method_Get:
                methodName = "GET";
                break;
            case RequestMethod.Method_Put:
                methodName = "PUT";
                break;
            case RequestMethod.Method_Delete:
                methodName = "DELETE";
                break;
            default:
                methodName = "POST";
                break;
        }

        return methodName;
    }
}
