/*
 * Wraps a UnityWebRequest so it runs as a coroutine with an optional countdown measured in frame
 * time. SendRequest starts the request coroutine and, when timeoutMax is positive, a second
 * coroutine that lowers the remaining time each frame while the request coroutine runs. Whichever
 * finishes first decides the outcome. A completed request stops the countdown and reports success
 * or failure, while an expired countdown stops the request coroutine, aborts the request and
 * reports a timeout. Results are read back through GetResult or GetJSONResult once the request is
 * done.
 */
using IXVELIX.Coroutines;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class WebRequest
{
    public System.Action OnConnectionCancelled;
    public System.Action OnConnectionTimedOut;
    public System.Action<WebRequest> OnConnectionSucceeded;
    public System.Action OnConnectionFailed;
    public CoroutineWrapper b_timeout;
    public CoroutineWrapper b_activeRequest;
    public UnityWebRequest request;

    public bool IsRequestActive
    {
        get { return !request.isDone; }
    }

    private float currentTimeOut;
    public float timeoutMax = 30;

    /// <summary>
    /// Returns 0 when no countdown was set up; once the countdown stops, it keeps returning the
    /// last remaining value.
    /// </summary>
    public float TimeLeftUntilTimeout()
    {
        if (timeoutMax > 0 && b_timeout != null)
        {
            return currentTimeOut;
        }
        return 0;
    }

    public void SendRequest()
    {
        // The request coroutine is created before the countdown because the countdown loop reads
        // its isRunning flag.
        b_activeRequest = new CoroutineWrapper(B_SendRequest());
        b_activeRequest.Start();

        if (timeoutMax > 0)
        {
            currentTimeOut = timeoutMax;
            b_timeout = new CoroutineWrapper(B_Timeout());
            b_timeout.Start();
        }
    }

    IEnumerable B_SendRequest()
    {
        if (request != null)
        {
            yield return request.Send();

            if (b_timeout != null && b_timeout.isRunning)
                b_timeout.Stop();
            // Success needs both no error and a non-empty body, so a response with no error but an
            // empty body is treated as a failure.
            if (string.IsNullOrEmpty(request.error) && !string.IsNullOrEmpty(request.downloadHandler.text))
            {
                //SUCCESS
                if (OnConnectionSucceeded != null)
                    OnConnectionSucceeded(this);
            }
            else
            {
                if (!string.IsNullOrEmpty(request.error))
                    Debug.LogError("[WEB REQUEST ERROR] " + request.error);
                else
                    Debug.LogError("[WEB REQUEST ERROR] Returned no data. Response code: " + request.responseCode);

                //FAIL
                if (OnConnectionFailed != null)
                    OnConnectionFailed();
            }
        }
        else
        {
            Debug.LogWarning("Couldn't send request, because no request object were assigned");
        }
    }

    IEnumerable B_Timeout()
    {
        while (currentTimeOut > 0 && b_activeRequest.isRunning)
        {
            currentTimeOut -= Time.deltaTime;
            yield return null;
        }

        // The loop above also exits when the request coroutine ends, so the timeout path runs only
        // if time ran out while the request was still running.
        if (currentTimeOut <= 0 && b_activeRequest.isRunning)
        {
            Debug.LogError("[WEB REQUEST ERROR] TIMEOUT");
            b_activeRequest.Stop();
            request.Abort();
            if (OnConnectionTimedOut != null)
                OnConnectionTimedOut();
        }
    }

    public string GetResult()
    {
        if (request.isDone)
        {
            return request.downloadHandler.text;
        }
        else
        {
            return string.Empty;
        }
    }

    public JSONNode GetJSONResult
    {
        get
        {
            if (request.isDone)
            {
                return JSON.Parse(request.downloadHandler.text);
            }
            else
            {
                return null;
            }
        }
    }
}
