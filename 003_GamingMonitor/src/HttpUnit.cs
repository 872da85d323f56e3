/*
 * Runs one background worker thread that, on request, contacts the configured register server
 * about the bar code held by AppSetting and records success through RegistryUnit.SetEDIDReg.
 * Callers get the object from GetInstance and call Start to launch the thread. CheckBarCode and
 * SendBarCode store the requested HttpStatus in CurStatus under lockObj and signal autoResetEvent.
 * Run then wakes, takes and clears that status, and calls checkBarCode or sendBarCode. A check
 * posts the bar code and reports through OnCheckDone with a bool as sender, while a send issues a
 * GET and only updates the registry.
 */
using GamingMonitor.Helper;
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Threading;

namespace GamingMonitor
{
    public class HttpUnit
    {
        /// <summary>
        /// Kinds of request the worker thread can run; None means nothing is pending.
        /// </summary>
        public enum HttpStatus
        {
            Send,
            Check,
            None
        }

        /// <summary>
        /// An AutoResetEvent lets one WaitOne through per signalled state, so several requests made
        /// before Run wakes collapse into one pass that sees only the latest CurStatus.
        /// </summary>
        AutoResetEvent autoResetEvent = new AutoResetEvent(false);
        private static HttpUnit instance;

        bool IsTrdRunning = true;
        Thread HttpTrd;

        /// <summary>
        /// Latest request, written by OnSettingChange and read and reset by Run, always under
        /// lockObj.
        /// </summary>
        HttpStatus CurStatus = HttpStatus.None;

        object lockObj = new object();

        /// <summary>
        /// Raised with a boxed bool as sender (true when the bar code is already recorded or the
        /// server accepts it) and null event args.
        /// </summary>
        public event EventHandler OnCheckDone; 

        /// <summary>
        /// Creates the instance on first call with no locking.
        /// </summary>
        public static HttpUnit GetInstance()
        {
            if (instance == null)
            {
                instance = new HttpUnit();
            }
            return instance;
        }

        /// <summary>
        /// Has three outcomes. A bar code already recorded in the registry reports true at once,
        /// and a blank one reports false. Otherwise it posts field b, holding the Base64 bar code,
        /// to RegisterServer + /ap_register/mnt_check/ and leaves the verdict to
        /// HttpPost_UploadValuesCompleted.
        /// </summary>
        void checkBarCode()
        {
            string bar_code = AppSetting.GetBarCode();
            if (!RegistryUnit.GetEDIDReg(bar_code))
            {
                if(!String.IsNullOrWhiteSpace(bar_code))
                {
                    using (WebClient webClient = new WebClient())
                    {
                        // Uses the system proxy with the logged-on user's default credentials so
                        // the request can pass an authenticating proxy.
                        IWebProxy wp = WebRequest.GetSystemWebProxy();
                        wp.Credentials = CredentialCache.DefaultNetworkCredentials;
                        webClient.Proxy = wp;
                        webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        webClient.Encoding = Encoding.UTF8;
                        webClient.UploadValuesCompleted += HttpPost_UploadValuesCompleted;

                        NameValueCollection nvc = new NameValueCollection();
                        nvc.Add("b", Base64Encode(bar_code));
                        try
                        {
                            // The async call returns at once; if it throws, for example from a
                            // malformed RegisterServer URI, the method returns without raising
                            // OnCheckDone.
                            webClient.UploadValuesAsync(new Uri(Properties.Settings.Default.RegisterServer + "/ap_register/mnt_check/"), nvc);
                        }
                        catch (WebException)
                        {
                            return;
                        }
                        catch (Exception)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    if (OnCheckDone != null)
                    {
                        OnCheckDone(false, null);
                    }
                }
            }
            else
            {
                if (OnCheckDone != null)
                {
                    OnCheckDone(true, null);
                }
            }  

        }

        /// <summary>
        /// Cancellation or an error reports false. Otherwise the body is decoded as UTF-8 and
        /// lower-cased, and it counts as accepted if it contains the letter y anywhere, so a body
        /// of "Yes" becomes "yes" and gives true. On acceptance the bar code, read again from
        /// AppSetting, is stored so later checks skip the request. A null Result raises nothing.
        /// </summary>
        void HttpPost_UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                if (OnCheckDone != null)
                {
                    OnCheckDone(false, null);
                }
                return;
            }
            else if (e.Error != null)
            {
                if (OnCheckDone != null)
                {
                    OnCheckDone(false, null);
                }
                return;
            }
            else if (e.Result != null)
            {
                string returncode = Encoding.UTF8.GetString(e.Result).ToLower();

                if (returncode.Contains("y"))
                {
                    RegistryUnit.SetEDIDReg(AppSetting.GetBarCode());

                    if (OnCheckDone != null)
                    {
                        OnCheckDone(true, null);
                    }
                }
                else
                {
                    if (OnCheckDone != null)
                    {
                        OnCheckDone(false, null);
                    }
                }
            }
        }

        /// <summary>
        /// Sends a GET to RegisterServer + /ap_register/mnt/ followed by the bar code, with the
        /// first boot time as query b. It is skipped when the bar code is already recorded or
        /// blank, and it never raises OnCheckDone.
        /// </summary>
        void sendBarCode()
        {
            string bar_code = AppSetting.GetBarCode();
            if (!RegistryUnit.GetEDIDReg(bar_code) && !String.IsNullOrWhiteSpace(bar_code))
            {
                using (WebClient webClient = new WebClient())
                {
                    IWebProxy wp = WebRequest.GetSystemWebProxy();
                    wp.Credentials = CredentialCache.DefaultNetworkCredentials;
                    webClient.Proxy = wp;
                    webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    webClient.Encoding = Encoding.UTF8;
                    webClient.DownloadStringCompleted += HttpGet_DownloadStringCompleted;

                    try
                    {
                        webClient.DownloadStringAsync(new Uri(Properties.Settings.Default.RegisterServer + "/ap_register/mnt/" + bar_code + "?b=" + AppSetting.GetFirstBootTime()));
                    }
                    catch (WebException)
                    {
                        return;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }

            }

        }

        /// <summary>
        /// Any completion that is neither cancelled nor failed and has a non-null body marks the
        /// bar code recorded, whatever the body says; failures are dropped silently.
        /// </summary>
        void HttpGet_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {

            if (e.Cancelled)
            {
                return;
            }
            else if (e.Error != null)
            {
                return;
            }
            else if (e.Result != null)
            {

                RegistryUnit.SetEDIDReg(AppSetting.GetBarCode());
            }
        }
        
        /// <summary>
        /// Encodes the UTF-8 bytes as Base64, e.g. "AB" gives bytes 0x41 0x42 and then "QUI=".
        /// </summary>
        private string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Requests made before Start leave the event signalled, so the new thread serves the
        /// latest one as soon as it starts.
        /// </summary>
        public void Start()
        {
            StartThread();
        }

        /// <summary>
        /// Disposes the event before stopping the thread; a later NotifyThread swallows the
        /// resulting ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            autoResetEvent.Dispose();
            CloseThread();
        }

        public void CheckBarCode()
        {
            OnSettingChange(HttpStatus.Check);
        }

        public void SendBarCode()
        {
            OnSettingChange(HttpStatus.Send);
        }

        /// <summary>
        /// Overwrites any request Run has not yet taken, then wakes the thread.
        /// </summary>
        void OnSettingChange(HttpStatus status)
        {
            lock (lockObj)
            {
                try
                {
                    CurStatus = status;
                    NotifyThread();
                }
                catch
                {
                   
                }
            }
        }

        /// <summary>
        /// Run calls this while already holding lockObj; a C# lock is re-entrant on the same
        /// thread, so this does not block.
        /// </summary>
        void ClearCurrentSetting()
        {
            lock (lockObj)
            {
                CurStatus = HttpStatus.None;
            }
        }
        void NotifyThread()
        {
            try
            {
                autoResetEvent.Set();
            }
            catch (ObjectDisposedException) { }
            catch { }
        }

        /// <summary>
        /// Starts a background thread, so it does not keep the process alive on exit.
        /// </summary>
        void StartThread()
        {
            IsTrdRunning = true;
            HttpTrd = new Thread(Run);
            HttpTrd.IsBackground = true;
            HttpTrd.Start();
        }

        /// <summary>
        /// Clearing the flag alone would not end Run while it blocks in WaitOne, so the thread is
        /// aborted; HttpTrd is cleared in finally even when Abort throws.
        /// </summary>
        void CloseThread()
        {
            IsTrdRunning = false;
            if (HttpTrd != null)
            {
                if (HttpTrd.IsAlive)
                {
                    try
                    {
                        HttpTrd.Abort();
                    }
                    catch
                    {
                        return;
                    }
                    finally
                    {
                        HttpTrd = null;
                    }
                }
            }
        }

        /// <summary>
        /// Snapshots and resets the request under the lock, then does the network work outside it
        /// so new requests can be queued meanwhile. Any exception, including the abort from
        /// CloseThread, ends the loop and the thread.
        /// </summary>
        void Run()
        {
            try
            {
                while (IsTrdRunning)
                {
                    autoResetEvent.WaitOne();
                    HttpStatus status;
                    lock (lockObj)
                    {
                        status = CurStatus;
                        ClearCurrentSetting();
                    }
                    if (status == HttpStatus.Check)
                    {
                        checkBarCode();
                    }
                    else if (status == HttpStatus.Send)
                    {
                        sendBarCode();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
