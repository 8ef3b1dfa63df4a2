/*
 * Wraps a unit's REST API for settings, rebooting, passwords, file uploads, failsafe deletion and
 * clock setting. Each network operation opens an Autofac lifetime scope and resolves an
 * IRestWebServiceClient for the Garvevik1 URN and the given UnitUri. It then sets the fixed user
 * name and a password on the client, sends one request and maps the response. The password is
 * usually the stored Password, which is set internally before use; the password-change and
 * privilege calls can take one from the caller instead. Settings writes, completed uploads and
 * failsafe deletions pass returned context data to the UnitsMonitor supplied at construction.
 * Error handling differs per method: some map 401/403 to values, some return a failure Result, and
 * the rest let exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using PELVELIN.SSDP;
using Garvevik.Types;
using Garvevik.WebServiceModel;
using ServiceStack;
using System.Net;
using System.Net.NetworkInformation;
using SV2Client.Internal;

namespace SV2Client
{
    /// <summary>
    /// Can only be constructed inside this assembly, because the constructor is internal. One
    /// instance applies the same stored password to every unit it contacts.
    /// </summary>
    public sealed class GarvevikController
    {
        /// <summary>
        /// Used both as the client's credential user name and as the Username field of the role and
        /// access-code requests.
        /// </summary>
        private const string FixedUserName = "admin";   // fixed to admin at the moment
        /// <summary>
        /// Fallback text used only when building the device description in the error path of
        /// GetDefaultSettingsAsync.
        /// </summary>
        private const string UnknownUuid = "Unknown UUID";
        /// <summary>
        /// Fallback used when the uri, its Primary, or the host is null while describing a device
        /// in error messages.
        /// </summary>
        private const string UnknownUri = "Unknown URI";

        /// <summary>
        /// Static, so every controller instance writes to the same logger.
        /// </summary>
        private static readonly ILogger Log = LoggerManager.GetLogger(typeof (GarvevikController));
        /// <summary>
        /// Receives context data after successful configuration changes; its
        /// NotifySettingsAppliedAsync result can supply the snapshot returned by SetSettingsAsync.
        /// </summary>
        private UnitsMonitor unitsMonitor;
        internal GarvevikController(UnitsMonitor unitsMonitor)
        {
            this.unitsMonitor = unitsMonitor;
            // Starting empty makes IsPasswordSet false, and makes the stored-password overload of
            // GetUserPrivilegesAsync return null until a password is assigned.
            Password = string.Empty;
        }

        /// <summary>
        /// Gets a value indicating whether a password is set
        /// </summary>
        /// <value>
        /// 	<c>true</c> if a password is set; otherwise, <c>false</c>.
        /// </value>
        public bool IsPasswordSet
        {
            // Whitespace counts as unset, so a password of "   " reports false here, just as null
            // or "" do.
            get { return !string.IsNullOrWhiteSpace(Password); }
        }

        /// <summary>
        /// Can be assigned only from within the assembly and read only by this class. Each request
        /// method reads it when configuring its client, so a change applies to the next call.
        /// </summary>
        internal string Password { private get; set; }

        /// <summary>
        /// Delegates with the stored Password. An unset password therefore yields null without
        /// contacting the unit.
        /// </summary>
        public async System.Threading.Tasks.Task<GarvevikUserPrivileges> GetUserPrivilegesAsync(string uuid, UnitUri uri,
            System.Threading.CancellationToken cancelToken)
        {
            return await GetUserPrivilegesAsync(uuid, uri, Password, cancelToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Has three outcomes: privileges built from the role on a successful GET,
        /// privileges(false) when the unit answers 401 or 403, and null otherwise. Null covers a
        /// blank password, a null response and other web errors. Exception types other than the two
        /// caught ones propagate.
        /// </summary>
        public async System.Threading.Tasks.Task<GarvevikUserPrivileges> GetUserPrivilegesAsync(string uuid, UnitUri uri,
            string password, System.Threading.CancellationToken cancelToken)
        {
            using (var scope = IoCContainer.Instance.BeginLifetimeScope())
            {
                // Checked before the client is resolved, so a blank password never reaches the
                // network; returning here still disposes the scope.
                if (string.IsNullOrWhiteSpace(password))
                {
                    return null;
                }

                var restSvcClient = scope.Resolve<IRestWebServiceClient>(new NamedParameter("urn", UnitURN.Garvevik1),
                    new NamedParameter("uri", uri));
                restSvcClient.UserName = FixedUserName;
                restSvcClient.Password = password;

                var request = new GetUserRoleRequest() { Username = FixedUserName };

                try
                {
                    var response = await restSvcClient.GetAsync<GetUserRoleRequestResponse>(request, cancelToken).ConfigureAwait(false);

                    if (response != null)
                    {
                        // Only the Administrator role maps to true; every other role value
                        // produces false.
                        return new GarvevikUserPrivileges(response.Role == UserRole.Administrator);
                    }
                }
                catch (WebServiceException webServiceException)
                {
                    // WebServiceException exposes the status as an int, hence the casts for the
                    // comparison.
                    if (webServiceException.StatusCode == (int)HttpStatusCode.Unauthorized ||
                        webServiceException.StatusCode == (int)HttpStatusCode.Forbidden)
                    {
                        return new GarvevikUserPrivileges(false);
                    }
                }
                catch (WebException webException)
                {
                    // A WebException without an HTTP response, for example a connection failure,
                    // leaves response null and falls through to the final null return.
                    var response = webException.Response as HttpWebResponse;
                    if (response != null)
                    {
                        if (response.StatusCode == HttpStatusCode.Unauthorized ||
                            response.StatusCode == HttpStatusCode.Forbidden)
                        {
                            return new GarvevikUserPrivileges(false);
                        }
                    }
                }
            }

            // Reached when the response is null or the error carries a status other than 401/403.
            return null;
        }

        /// <summary>
        /// Sets unit's settings.
        /// </summary>
        /// <param name="uuid">device's uuid</param>
        /// <param name="uri">Device's endpoints</param>
        /// <param name="settings">Settings to commit to the unit</param>
        /// <param name="cancelToken">Cancellation token</param>
        /// <param name="extraSettingsData">accompanying extra settings to control some advanced configurations</param>
        /// <returns></returns>
        [Obsolete("Use instead the method overload taking a UnitURI in place of a string URI")]
        public async System.Threading.Tasks.Task<Tuple<ResultCollection, UnitSnapshot>> SetSettingsAsync(string uuid, Uri uri, DeviceSettingsData settings,
            System.Threading.CancellationToken cancelToken, DeviceSettingsExtraData extraSettingsData = null)
        {
            // Wraps the plain Uri in a UnitUri and forwards every other argument unchanged.
            return await SetSettingsAsync(uuid, new UnitUri(uri), settings, cancelToken, extraSettingsData).ConfigureAwait(false);
        }

        /// <summary>
        /// Sets unit's settings.
        /// </summary>
        /// <param name="uuid">device's uuid</param>
        /// <param name="uri">Device's unit uris</param>
        /// <param name="settings">Settings to commit to the unit</param>
        /// <param name="cancelToken">Cancellation token</param>
        /// <param name="extraSettingsData">accompanying extra settings to control some advanced configurations</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<Tuple<ResultCollection, UnitSnapshot>> SetSettingsAsync(string uuid, UnitUri uri, DeviceSettingsData settings,
           System.Threading.CancellationToken cancelToken, DeviceSettingsExtraData extraSettingsData = null)
        {
            // Anything that is not DecoderSettingsData, including a null settings value, is
            // treated as Encoder. This capability is used only in the locally built snapshots
            // below.
            var capability = settings is DecoderSettingsData ? UnitCapabilities.Decoder : UnitCapabilities.Encoder;
            Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}Sending context", Log.GetCallSite("SetSettingsAsync"), Log.Separator, uuid);

            // The tuple has four shapes: results plus snapshot on success, results with a null
            // snapshot on failure, and (null, null) when the response itself is null. Exceptions
            // from PutAsync are not caught and reach the caller.
            using (var scope = IoCContainer.Instance.BeginLifetimeScope())
            {
                Tuple<ResultCollection, UnitSnapshot> restApiResult = null;

                var restSvcClient = scope.Resolve<IRestWebServiceClient>(new NamedParameter("urn", UnitURN.Garvevik1),
                    new NamedParameter("uri", uri));
                restSvcClient.UserName = FixedUserName;
                restSvcClient.Password = Password;

                Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}Calling PutAsync", Log.GetCallSite("SetSettingsAsync"), Log.Separator, uuid);

                var request = new SetSettingsRequest() { UnitSettings = settings, ExtraData = extraSettingsData };
                var response =
                    await
                        restSvcClient.PutAsync<SetSettingsRequestResponse>(request,
                            cancelToken).ConfigureAwait(false);

                if (response != null)
                {
                    if (response.Results.IsSuccessPresent())
                    {
                        if (response.ContextData != null)
                        {
                            // The monitor is told about the new context first; when it returns a
                            // snapshot, that snapshot is preferred over building one here.
                            var snapshot = await unitsMonitor.NotifySettingsAppliedAsync(uuid, uri, response.ContextData).ConfigureAwait(false);

                            if (snapshot != null)
                            {
                                restApiResult = new Tuple<ResultCollection, UnitSnapshot>(response.Results, snapshot.AsUnitSnapshot());
                            }
                            else
                            {
                                // Fallback when the monitor returns null: a snapshot built from
                                // the call's own uuid, uri and capability, marked Responsive and
                                // carrying the returned context data.
                                var newSnapshot = new EditableUnitSnapshot(
                                    UnitURN.Garvevik1,
                                    uuid,
                                    false,
                                    uri,
                                    UnitResponsiveness.Responsive,
                                    null,
                                    capability,
                                    response.ContextData,
                                    null,
                                    string.Empty,
                                    string.Empty);
                                restApiResult = new Tuple<ResultCollection, UnitSnapshot>(response.Results, newSnapshot.AsUnitSnapshot());
                            }
                        }
                        else
                        {
                            Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}PutAsync completed with a null Context", Log.GetCallSite("SetSettingsAsync"), Log.Separator, uuid);

                            // Same fallback as above but with no context data, because the unit
                            // returned none. The monitor is not notified in this case.
                            var newSnapshot = new EditableUnitSnapshot(
                                UnitURN.Garvevik1,
                                uuid,
                                false,
                                uri,
                                UnitResponsiveness.Responsive,
                                null,
                                capability,
                                null,
                                null,
                                string.Empty,
                                string.Empty);
                            restApiResult = new Tuple<ResultCollection, UnitSnapshot>(response.Results, newSnapshot.AsUnitSnapshot());
                        }
                    }
                    else
                    {
                        Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}PutAsync completed with failure {3}", Log.GetCallSite("SetSettingsAsync"), Log.Separator, uuid, response.Results);

                        // On failure the caller still gets the unit's results, but no snapshot is
                        // built or requested.
                        restApiResult = new Tuple<ResultCollection, UnitSnapshot>(response.Results, null);
                    }
                }
                else
                {
                    Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}PutAsync completed with a null response", Log.GetCallSite("SetSettingsAsync"), Log.Separator, uuid);

                    // Both items are null, so callers must check Item1 before reading any results.
                    restApiResult = new Tuple<ResultCollection, UnitSnapshot>(null, null);
                }

                Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}PutAsync completed", Log.GetCallSite("SetSettingsAsync"), Log.Separator, uuid);

                return restApiResult;
            }
        }

        /// <summary>
        /// Gets default settings for the requested unit
        /// </summary>
        /// <param name="uuid">device's uuid</param>
        /// <param name="uri">Device's endpoints</param>
        /// <param name="cancelToken">Cancellation token</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<DeviceSettingsData> GetDefaultSettingsAsync(string uuid, UnitUri uri, System.Threading.CancellationToken cancelToken)
        {
            Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}Getting the default settings", Log.GetCallSite("GetDefaultSettingsAsync"), Log.Separator, uuid);

            const string defaultErrorMessage = "Unable to contact the ";

            using (var scope = IoCContainer.Instance.BeginLifetimeScope())
            {
                var restSvcClient = scope.Resolve<IRestWebServiceClient>(new NamedParameter("urn", UnitURN.Garvevik1),
                    new NamedParameter("uri", uri));
                restSvcClient.UserName = FixedUserName;
                restSvcClient.Password = Password;

                Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}Calling GetAsync", Log.GetCallSite("GetDefaultSettingsAsync"), Log.Separator, uuid);

                try
                {
                    var response = await restSvcClient.GetAsync<GetDeviceSettingsRequestResponse>(new GetDefaultSettingsRequest(), cancelToken).ConfigureAwait(false);

                    Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}GetAsync completed", Log.GetCallSite("GetDefaultSettingsAsync"), Log.Separator, uuid);

                    // Returns the settings exactly as received. The monitor is not notified, since
                    // reading defaults changes nothing on the unit.
                    return response.Settings;
                }
                catch (Exception e) when (e is WebServiceException || e is WebException)
                {
                    string deviceDescription = "device " + (uuid ?? UnknownUuid) + " at " + (uri?.Primary?.Host ?? UnknownUri);
                    string authErrorMsg =
                        string.Format("User wasn't granted permission to do this operation on {0}.",
                            deviceDescription);

                    var webServiceException = e as WebServiceException;
                    // The int status is cast to HttpStatusCode so both exception kinds share one
                    // check. A 401 or 403 is logged by the helper, and null is returned.
                    if (webServiceException != null && HandleIfStatusCodeIsInsufficientPermissions((HttpStatusCode)webServiceException.StatusCode, ref authErrorMsg))
                    {
                        return null;
                    }

                    var webException = e as WebException;
                    if (webException != null)
                    {
                        var response = webException.Response as HttpWebResponse;
                        // Only a WebException that carries an HTTP response can be classified; one
                        // without a response goes on to the generic warning.
                        if (response != null && HandleIfStatusCodeIsInsufficientPermissions(response.StatusCode, ref authErrorMsg))
                        {
                            return null;
                        }
                    }

                    // Every web error other than 401/403 is logged with the exception and also
                    // yields null. A null return therefore does not tell the caller which failure
                    // occurred.
                    Log.Warn(Log.GetCallSite("GetDefaultSettingsAsync") + ": " + defaultErrorMessage + deviceDescription, e, "GetDefaultSettingsAsync");
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns true only for 401 or 403 and logs the prepared message in that case. The ref
        /// parameter is only read here, and the log label names GetDefaultSettingsAsync, its only
        /// caller.
        /// </summary>
        private static bool HandleIfStatusCodeIsInsufficientPermissions(HttpStatusCode statusCode, ref string authErrorMsg)
        {
            bool isPermissionError = statusCode == HttpStatusCode.Unauthorized ||
                statusCode == HttpStatusCode.Forbidden;

            if (isPermissionError)
            {
                Log.Warn("GetDefaultSettingsAsync: " + authErrorMsg, "GetDefaultSettingsAsync");
            }
            return isPermissionError;
        }

        /// <summary>
        /// Reboots unit
        /// </summary>
        /// <param name="uuid">device UUID</param>
        /// <param name="uri">Device's endpoints</param>
        /// <param name="cancelToken">Cancellation token</param>
        /// <returns>The unit's Result if the command could complete, a WebServiceCallFailed result if unable to contact the unit</returns>
        public async System.Threading.Tasks.Task<Result> RebootAsync(string uuid, UnitUri uri,
            System.Threading.CancellationToken cancelToken)
        {
            Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}Rebooting the unit", Log.GetCallSite("RebootAsync"), Log.Separator, uuid);

            using (var scope = IoCContainer.Instance.BeginLifetimeScope())
            {
                var restSvcClient = scope.Resolve<IRestWebServiceClient>(new NamedParameter("urn", UnitURN.Garvevik1),
                   new NamedParameter("uri", uri));
                restSvcClient.UserName = FixedUserName;
                restSvcClient.Password = Password;

                Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}Calling PostAsync", Log.GetCallSite("RebootAsync"), Log.Separator, uuid);

                try
                {
                    // The unit's own Result is returned as is, including any failure value it
                    // reports.
                    var results = await restSvcClient.PostAsync<Result>(new CommandReboot(), cancelToken).ConfigureAwait(false);

                    Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}PostAsync completed", Log.GetCallSite("RebootAsync"), Log.Separator, uuid);

                    return results;
                }
                catch (Exception)
                {
                    return new Result(ResultValue.WebServiceCallFailed, ResultSource.Reboot,
                        string.Format("Unable to contact the device {0} at {1}", uuid, uri.Primary.Host));
                }
            }
        }

        /// <summary>
        /// Forces a reboot if the unit is not responsive anymore
        /// </summary>
        /// <param name="physicalAddress">device's physical addsress</param>
        /// <param name="uri">Device's endpoints</param>
        /// <param name="uuid">Device's uuid</param>
        /// <returns>A task</returns>
        public async System.Threading.Tasks.Task ForceRebootAsync(string physicalAddress, UnitUri uri, string uuid)
        {
            // Arguments are checked in order (address, uri, uuid); the first missing one raises
            // ArgumentException before anything is logged or sent.
            if (string.IsNullOrWhiteSpace(physicalAddress))
            {
                throw new ArgumentException("Physical Address must be specified", "physicalAddress");
            }

            if (uri == null)
            {
                throw new ArgumentException("URI must be specified", "uri");
            }

            if (string.IsNullOrWhiteSpace(uuid))
            {
                throw new ArgumentException("UUID must be specified", "uuid");
            }

            Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}Force rebooting the unit", Log.GetCallSite("ForceRebootAsync"), Log.Separator, uuid);

            // PhysicalAddress.Parse throws FormatException when the string is not in a format it
            // accepts.
            var physicalAddressObject = PhysicalAddress.Parse(physicalAddress);
            // IPAddress.Parse needs the primary host to be a literal IP address; a host name
            // throws FormatException here.
            var ipAddress = System.Net.IPAddress.Parse(uri.Primary.Host);
            // Goes through UnitWakeOnLAN rather than the REST client, so no password or
            // cancellation token is involved.
            await UnitWakeOnLAN.WakeUpAsync(physicalAddressObject, ipAddress, false);
        }

        /// <summary>
        /// Changes the unit user password from the unit factory hardcoded default password
        /// </summary>
        /// <param name="uuid">device's uuid</param>
        /// <param name="uri">Device's endpoints</param>
        /// <param name="newPassword">The new requested password</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<Result> SetFirstDevicePassword(string uuid, UnitUri uri, string newPassword, System.Threading.CancellationToken cancellationToken)
        {
            // Authenticates with this fixed literal instead of the stored Password. The stored
            // Password is not changed by this call, whatever the outcome.
            return await ChangeDevicePasswordAsync(uuid, uri, "FACTORY_DEFAULT_PASSWORD", newPassword, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Changes the unit user password
        /// </summary>
        /// <param name="uuid">device's uuid</param>
        /// <param name="uri">Device's endpoints</param>
        /// <param name="newPassword">The new requested password</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<Result> ChangeDevicePasswordAsync(string uuid, UnitUri uri, string newPassword, System.Threading.CancellationToken cancellationToken)
        {
            // Authenticates with the stored Password. After a successful change the stored
            // Password still holds the old value until it is assigned again.
            return await ChangeDevicePasswordAsync(uuid, uri, Password, newPassword, cancellationToken).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Changes the unit user password though the use of credentials different than the ones
        /// normally used by the unit. Use this function when you first have to change the device factory
        /// credentials.
        /// </summary>
        /// <param name="uuid">device's uuid</param>
        /// <param name="uri">Device's endpoints</param>
        /// <param name="currentPassword">The device current access code</param>
        /// <param name="newPassword">The new requested password</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<Result> ChangeDevicePasswordAsync(string uuid, UnitUri uri, string currentPassword,
            string newPassword, System.Threading.CancellationToken cancellationToken)
        {
            using (var scope = IoCContainer.Instance.BeginLifetimeScope())
            {
                var restSvcClient = scope.Resolve<IRestWebServiceClient>(new NamedParameter("urn", UnitURN.Garvevik1),
                    new NamedParameter("uri", uri));
                restSvcClient.UserName = FixedUserName;
                // The caller's currentPassword is used only for this client; the stored Password
                // is neither read nor changed.
                restSvcClient.Password = currentPassword;

                var request = new SetUserAccessCodeRequest()
                {
                    Username = FixedUserName,
                    AccessCode = $"{newPassword}"
                };

                Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}Calling PatchAsync", Log.GetCallSite("ChangeDevicePasswordAsync"), Log.Separator, uuid);

                // Exceptions from PatchAsync are not caught and reach the caller.
                var response = await restSvcClient.PatchAsync<Result>(request, cancellationToken).ConfigureAwait(false);

                Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}PatchAsync completed", Log.GetCallSite("ChangeDevicePasswordAsync"), Log.Separator, uuid);

                // A failed change is only logged; the same Result is returned so the caller
                // decides what to do.
                if (!response.IsSuccess)
                {
                    Log.WarnFormat("{0}{1}[Unit-control]{1}{2}{1} PATCH SetUserAccessCode to <{2}> failed: {3}.", Log.GetCallSite("ChangeDevicePasswordAsync"), Log.Separator, uuid, response);
                }

                return response;
            }
        }


        /// <summary>
        /// Begins a file upload
        /// </summary>
        /// <param name="uuid">device's uuid</param>
        /// <param name="uri">Device's endpoints</param>
        /// <param name="cancelToken">Cancellation token</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<Tuple<ResultCollection, string>> BeginFileUploadAsync(string uuid, UnitUri uri,
            System.Threading.CancellationToken cancelToken)
        {
            // Stays null when the unit's response has no Results, so callers get null rather than
            // a tuple in that case.
            Tuple<ResultCollection, string> result = null;

            Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}Begin file upload", Log.GetCallSite("BeginFileUploadAsync"), Log.Separator, uuid);

            // This instance is replaced by the PostAsync result below; exceptions from that call
            // propagate.
            var beginUploadResponse = new BeginFileUploadResponse();

            using (var scope = IoCContainer.Instance.BeginLifetimeScope())
            {
                var restSvcClient = scope.Resolve<IRestWebServiceClient>(new NamedParameter("urn", UnitURN.Garvevik1),
                    new NamedParameter("uri", uri));
                restSvcClient.UserName = FixedUserName;
                restSvcClient.Password = Password;

                Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}Calling PostAsync", Log.GetCallSite("BeginFileUploadAsync"), Log.Separator, uuid);

                beginUploadResponse = await restSvcClient.PostAsync<BeginFileUploadResponse>(new BeginFileUpload(), cancelToken).ConfigureAwait(false);

                Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}PostAsync completed", Log.GetCallSite("BeginFileUploadAsync"), Log.Separator, uuid);

                if (beginUploadResponse.Results != null)
                {
                    // The session key returned here is what EndFileUploadAsync needs to close the
                    // same upload session.
                    result = new Tuple<ResultCollection, string>(beginUploadResponse.Results, beginUploadResponse.SessionKey);
                }

                return result;
            }
        }

        /// <summary>
        /// Ends a file upload
        /// </summary>
        /// <param name="uuid">device's uuid</param>
        /// <param name="uri">Device's endpoints</param>
        /// <param name="sessionKey">session key from the Unit</param>
        /// <param name="cancelToken">Cancellation token</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<ResultCollection> EndFileUploadAsync(string uuid, UnitUri uri, string sessionKey,
            System.Threading.CancellationToken cancelToken)
        {
            // Returned empty when the session key is null or empty, or when the end request throws
            // before adding anything.
            var results = new ResultCollection();

            Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}End file upload", Log.GetCallSite("EndFileUploadAsync"), Log.Separator, uuid);

            using (var scope = IoCContainer.Instance.BeginLifetimeScope())
            {
                var restSvcClient = scope.Resolve<IRestWebServiceClient>(new NamedParameter("urn", UnitURN.Garvevik1),
                    new NamedParameter("uri", uri));
                restSvcClient.UserName = FixedUserName;
                restSvcClient.Password = Password;

                // Without a session key no request is sent at all, and the empty collection is
                // returned.
                if (!string.IsNullOrEmpty(sessionKey))
                {
                    try
                    {
                        Log.DebugFormat("[DevCallTrace] SN<{0}> POST EndFileUpload called.", uuid);
                        var endUploadResponse = await restSvcClient.PostAsync<EndFileUploadResponse>(new EndFileUpload() { SessionKey = sessionKey }, cancelToken).ConfigureAwait(false);
                        Log.DebugFormat("[DevCallTrace] SN<{0}> POST EndFileUpload returned.", uuid);

                        // Results are added before the monitor is notified. If the notification
                        // throws, the caller still gets these results.
                        results.AddRange(endUploadResponse.Results);

                        // The monitor is notified only when the results are a complete success and
                        // context data came back.
                        if (results.IsCompleteSuccess() && endUploadResponse.ContextData != null)
                        {
                            await unitsMonitor.NotifySettingsAppliedAsync(uuid, uri, endUploadResponse.ContextData).ConfigureAwait(false);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return results;
            }
        }

        /// <summary>
        /// Failsafe files are an automatic backup mechanism for two files - last_user_set_context and svXXXXXX. If configured, these backed up files will be manually removed upon request.
        /// </summary>
        /// <param name="uuid">device's uuid</param>
        /// <param name="uri">Device's endpoints</param>
        /// <param name="cancelToken">Cancellation token</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<ResultCollection> DeleteFailsafeFilesAsync(string uuid, UnitUri uri,
            System.Threading.CancellationToken cancelToken)
        {
            // Unlike EndFileUploadAsync, nothing here is caught, so request and monitor exceptions
            // propagate.
            var results = new ResultCollection();

            Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}Deleting failsafe file", Log.GetCallSite("DeleteFailsafeFilesAsync"), Log.Separator, uuid);

            using (var scope = IoCContainer.Instance.BeginLifetimeScope())
            {
                var restSvcClient = scope.Resolve<IRestWebServiceClient>(new NamedParameter("urn", UnitURN.Garvevik1),
                    new NamedParameter("uri", uri));
                restSvcClient.UserName = FixedUserName;
                restSvcClient.Password = Password;

                Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}Calling PostAsync", Log.GetCallSite("DeleteFailsafeFilesAsync"), Log.Separator, uuid);

                var response = await restSvcClient.DeleteAsync<DeleteFilesResponse>(new DeleteFiles(), cancelToken).ConfigureAwait(false);

                Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}PostAsync completed", Log.GetCallSite("DeleteFailsafeFilesAsync"), Log.Separator, uuid);

                // A null Results is tolerated and leaves the collection empty.
                if (response.Results != null)
                {
                    results.AddRange(response.Results);
                }

                // Context data reaches the monitor only after a complete success, matching the
                // end-of-upload rule.
                if (results.IsCompleteSuccess() && response.ContextData != null)
                {
                    await unitsMonitor.NotifySettingsAppliedAsync(uuid, uri, response.ContextData).ConfigureAwait(false);
                }

                return results;
            }
        }

        /// <summary>
        /// Sets the current time to device.
        /// </summary>
        /// <param name="uuid">device's uuid</param>
        /// <param name="uri">Device's endpoints</param>
        /// <param name="cancelToken">Cancellation token</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<Result> SetCurrentDateTimeToDeviceAsync(string uuid, UnitUri uri, System.Threading.CancellationToken cancelToken)
        {
            using (var scope = IoCContainer.Instance.BeginLifetimeScope())
            {
                var restSvcClient = scope.Resolve<IRestWebServiceClient>(new NamedParameter("urn", UnitURN.Garvevik1),
                    new NamedParameter("uri", uri));
                restSvcClient.UserName = FixedUserName;
                restSvcClient.Password = Password;

                Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}PUT TimeRequest called", Log.GetCallSite("SetCurrentDateTimeToDeviceAsync"), Log.Separator, uuid);
                // DateTime.Now is this machine's local time, so the unit receives the client's
                // local clock, not UTC.
                var response = await restSvcClient.PutAsync<Result>(new TimeRequest(new SystemTime(DateTime.Now)), cancelToken).ConfigureAwait(false);

                Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}PUT TimeRequest returned", Log.GetCallSite("SetCurrentDateTimeToDeviceAsync"), Log.Separator, uuid);
                return response;
            }
        }

        /// <summary>
        /// Sets the user defined date time to device.
        /// </summary>
        /// <param name="uuid">device's uuid</param>
        /// <param name="uri">Device's endpoints</param>
        /// <param name="time">Time instance</param>
        /// <param name="cancelToken">Cancellation token</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<Result> SetUserDefinedDateTimeAsync(string uuid, UnitUri uri, SystemTime time, System.Threading.CancellationToken cancelToken)
        {
            using (var scope = IoCContainer.Instance.BeginLifetimeScope())
            {
                var restSvcClient = scope.Resolve<IRestWebServiceClient>(new NamedParameter("urn", UnitURN.Garvevik1),
                    new NamedParameter("uri", uri));
                restSvcClient.UserName = FixedUserName;
                restSvcClient.Password = Password;

                Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}PUT TimeRequest called", Log.GetCallSite("SetUserDefinedDateTimeAsync"), Log.Separator, uuid);
                
                // The caller's SystemTime is sent unchanged; the local clock is not consulted.
                var response = await restSvcClient.PutAsync<Result>(new TimeRequest(time), cancelToken).ConfigureAwait(false);

                Log.DebugFormat("{0}{1}[Unit-control]{1}{2}{1}PUT TimeRequest returned", Log.GetCallSite("SetUserDefinedDateTimeAsync"), Log.Separator, uuid);
                return response;
            }
        }
    }
}
