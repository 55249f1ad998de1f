/*
 * Sends requests to whichever of several service urls is reachable, remembering the last working
 * url and re-probing the list only after a retry interval. DoRequest first tries the remembered
 * url; failures not raised by the service action clear it and hand over to
 * DoRequestWithAllAddresses on a thread-pool thread. That method probes every address concurrently
 * with Rx, takes the first that reports reachable, blocks until the probe ends, then runs the
 * action synchronously against it. The fields _previouslyUsedUrl and _nextRetryUtc carry state
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Evvovik.Net;

namespace Evvovik.Registration
{
    /// <summary>
    /// Represents a service client connecting to the first reachable of several urls.
    /// </summary>
    public class MultiUrlServiceClient : ServiceClientBase, IServiceClient
    {
        /// <summary>
        /// Used when the constructor receives no retryInterval.
        /// </summary>
        private static readonly TimeSpan _defaultRetryInterval = TimeSpan.FromSeconds(15);

        private readonly IServiceConnectivity _serviceConnectivity;
        private readonly string _serviceName;
        private readonly string _fingerprint;
        private readonly TimeSpan _retryInterval;
        /// <summary>
        /// MinValue makes the first probe run at once; afterwards it holds the time before which no
        /// new probe starts.
        /// </summary>
        private DateTime _nextRetryUtc = DateTime.MinValue;
        /// <summary>
        /// Set by a successful probe and cleared in DoRequest when a request through it fails.
        /// </summary>
        private Uri _previouslyUsedUrl = null;

        /// <summary>
        /// Gets a list of possible service addresses.
        /// </summary>
        public List<Uri> Addresses { get; }


        /// <summary>
        /// Creates a new instance of <see cref="MultiUrlServiceClient"/>.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="serviceConnectivity">Checking network connectivity to services.</param>
        /// <param name="clientFactory">Constructing <see cref="HttpClient"/> instances.</param>
        /// <param name="serviceName">The name of the service (relative path).</param>
        /// <param name="fingerprint">The fingerprint of the service certificate.</param>
        /// <param name="addresses">Possible service urls.</param>
        /// <param name="accessToken">The optional access token to be set.</param>
        /// <param name="retryInterval">The time between two service(s) reachability checks.</param>
        /// <exception cref="ArgumentNullException"><paramref name="addresses"/> or <paramref name="serviceConnectivity"/> is null.</exception>
        public MultiUrlServiceClient(ILogger logger, IServiceConnectivity serviceConnectivity, Net.Http.IHttpClientFactory clientFactory, string serviceName, string fingerprint, List<Uri> addresses, string accessToken = null, TimeSpan? retryInterval = null) : base(logger, clientFactory, accessToken)
        {
            // serviceName and fingerprint are not checked; they are only forwarded to IsReachable.
            this.Addresses = addresses ?? throw new ArgumentNullException(nameof(addresses));
            this._serviceConnectivity = serviceConnectivity ?? throw new ArgumentNullException(nameof(serviceConnectivity));
            this._serviceName = serviceName;
            this._fingerprint = fingerprint;
            this._retryInterval = retryInterval ?? _defaultRetryInterval;
        }

        /// <summary>
        /// Executes the action with a successful service url.
        /// </summary>
        protected override async Task<ServiceClientResult<T>> DoRequest<T>(Func<Uri, Task<ServiceClientResult<T>>> action, CancellationToken cancellationToken)
        {
            // Copied to a local so the catch blocks log the url that was tried even after the
            // field is cleared.
            var usedUrl = this._previouslyUsedUrl;

            if(usedUrl != null)
            {
                try
                {
                    return await action(usedUrl);
                }
                catch(Net.Http.RemoteCallException ex)
                {
                    // An error raised by the service action means the url answered, so the url is
                    // kept and the error goes to the caller.
                    if(ex.FromEvvovikServiceAction)
                    {
                        throw;
                    }

                    // Any other RemoteCallException is taken as the url being gone; clearing it
                    // makes the probe below run.
                    _previouslyUsedUrl = null;
                    Logger.LogWarning(ex, "Previously used url {Url} seems to be not reachable anymore.", usedUrl);
                }
                catch(Exception ex)
                {
                    _previouslyUsedUrl = null;
                    Logger.LogWarning(ex, "Previously used url {Url} seems to be not reachable anymore.", usedUrl);
                }
            }

            // The remaining work runs synchronously on a thread pool thread, so the calling
            // context is not blocked while the probe runs.
            return await Task.Run(() => DoRequestWithAllAddresses(action, cancellationToken));
        }

        /// <summary>
        /// Returns the action's result on the probed url, or throws ServiceNotReachableException
        /// when none was found, also for calls inside the retry interval after a failed probe.
        /// Example: with the 15 s default, a probe at time t finding nothing sets the next probe to
        /// t+15s, and calls before then throw without probing.
        /// </summary>
        private ServiceClientResult<T> DoRequestWithAllAddresses<T>(Func<Uri, Task<ServiceClientResult<T>>> action, CancellationToken cancellationToken)
        {
            ServiceClientResult<T> result = null;
            //https://stackoverflow.com/questions/10804846/how-can-i-cancel-a-parallel-foreach-loop-without-throwing-an-operationcanceledex
            using(var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                // Captured once so the next retry time is counted from the probe start.
                var utcNow = DateTime.UtcNow;
                if(this._nextRetryUtc < utcNow)
                {
                    Logger.LogDebug("Checking reachability of the service {ServiceName}", _serviceName);

                    // Probes run concurrently via Merge; FirstOrDefaultAsync completes on the
                    // first reachable result, or with null once every probe has reported false.
                    Addresses.Select(url =>
                                     {
                                         var urlString = url.ToString();
                                         // The slash-terminated url is the one probed, stored and
                                         // later passed to the action.
                                         if(!urlString.EndsWith("/"))
                                         {
                                             url = new Uri(urlString + "/");
                                         }

                                         // An exception from one probe counts as unreachable, so
                                         // it cannot end the merged sequence early.
                                         return Observable.FromAsync(token => this._serviceConnectivity.IsReachable(url, this._serviceName, this._fingerprint, token))
                                                          .Select(isReachable => new { Url = url, IsReachable = isReachable })
                                                          .Catch(Observable.Return(new { Url = url, IsReachable = false }));
                                     })
                                     .Merge()
                                     .Catch(Observable.Return(new { Url = (Uri)null, IsReachable = false })) //reachability check failed
                                     .FirstOrDefaultAsync(i => i.IsReachable)
                                     .Finally(() =>
                                              {
                                                  // Cancelling the linked source releases the WaitOne
                                                  // below, whether the sequence completed or failed.
                                                  cts.Cancel();
                                              })
                                     .Subscribe(i =>
                                                {
                                                    // Null here means no address was reachable.
                                                    if(i != null && i.IsReachable)
                                                    {
                                                        _previouslyUsedUrl = i.Url;
                                                    }

                                                    // Set on success and failure alike, so the next
                                                    // probe waits the full interval either way.
                                                    _nextRetryUtc = utcNow.Add(_retryInterval);
                                                }, cts.Token);

                    //Wait till cancelled.
                    cts.Token.WaitHandle.WaitOne();

                    // If the caller's token was cancelled before the probe finished, the field may
                    // still be null and the method ends in ServiceNotReachableException.
                    var usedUrl = this._previouslyUsedUrl;
                    if(usedUrl != null)
                    {
                        //execute the action with usedUrl
                        Exception error = null;
                        try
                        {
                            // Waited on synchronously; failures arrive wrapped in an
                            // AggregateException.
                            result = action(usedUrl).Result;
                        }
                        catch(AggregateException ex)
                        {
                            // A single inner exception is unwrapped so a RemoteCallException
                            // thrown by the action is recognised below.
                            error = ex.InnerExceptions.Count == 1 ? ex.InnerExceptions.First() : ex;
                        }
                        catch(Exception ex)
                        {
                            error = ex;
                        }

                        if(error != null)
                        {
                            var remoteCallEx = error as Net.Http.RemoteCallException;
                            // Status, url and flag are kept from a RemoteCallException, while any
                            // other error is marked as coming from the service action with status
                            // 0. The remembered url stays set, so the next DoRequest tries it
                            // first.
                            throw new Net.Http.RemoteCallException(remoteCallEx?.StatusCode ?? 0, remoteCallEx?.Url ?? usedUrl, remoteCallEx?.FromEvvovikServiceAction ?? true, error);
                        }
                    }
                }

                if(result == null)
                {
                    throw new ServiceNotReachableException(Addresses);
                }
            }

            return result;
        }
    }
}
