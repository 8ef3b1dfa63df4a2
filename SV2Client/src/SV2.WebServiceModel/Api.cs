using SV2.Types;
using ServiceStack;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SV2.WebServiceModel
{
  /// <summary>
  /// With DataContract, only members marked DataMember are serialized by a data-contract
  /// serializer. A new member needs the attribute to be carried.
  /// </summary>
  [Serializable]
  [DataContract]
  public class BearerToken
  {
    [DataMember]
    public string token { get; set; }
    [DataMember]
    public string expiration { get; set; }
  }

  /// <summary>
  /// IReturn&lt;string&gt; makes the typed client read the whole response body as a string.
  /// </summary>
  [Route("/api/updater/bootpath", "GET")]
  public class BootPathRequest : IReturn<string>
  {
  }

  [Route("/api/updater/canupdate", "GET")]
  public class CanUpdateRequest : IReturn<CanUpdateResponse>
  {
    public string ProductIdentifier { get; set; }
  }

  public class CanUpdateResponse
  {
    public bool HasPackage { get; set; }
  }

  [Route("/api/updater/docker/status", "GET")]
  public class DockerStatusRequest : IReturn<DockerStatusResponse>
  { }

  [Serializable]
  [DataContract]
  public class InstalledDocker
  {
    /// <summary>
    /// These are public fields, not properties. The DataMember attribute is what includes them in
    /// data-contract serialization.
    /// </summary>
    [DataMember]
    public string Name;
    [DataMember]
    public string Version;
  }

  public class DockerStatusResponse
  {
    public DockerStatus Status { get; set; }
    public InstalledDocker[] InstalledDockerList { get; set; }
  }

  [Route("/internal/api/can_update", "GET",
    Summary = "Request whether the user is authorized to update the device's firmware.")]
  public class GetCanUpdateRequest : IReturn<GetCanUpdateResponse>
  {
  }

  public class GetCanUpdateResponse
  {
    public ResponseStatus ResponseStatus { get; set; }
  }

  public class GetModulesResponse
  {
    public List<IModule> Modules { get; set; }
  }

  [Route("/api/context/settings/modules", "GET")]
  public class GetModulesRequest : IReturn<GetModulesResponse>
  { }

  public class GetStartableModulesInfoResponse
  {
    public List<StartableModuleInfo> StartableModulesInfo { get; set; }
  }

  [Route("/api/context/settings/modules/startables", "GET")]
  public class GetStartableModulesInfoRequest : IReturn<GetStartableModulesInfoResponse>
  { }

  /// <summary>
  /// Reply to a request to retrieve a specific module's user action watch value.
  /// </summary>
  public class GetUserActionModuleIDResponse
  {
    public GetUserActionModuleIDResponse()
    {
      // A newly constructed reply already holds a Result, so a handler can set its fields without
      // a null check first.
      this.Result = new Result();
    }
    /// <summary>
    /// Result of the operation.
    /// </summary>
    /// <remarks>
    /// A result value of Code.ErrorInvalidValue indicates that no module with the
    /// given ModuleID was found.
    /// </remarks>
    public Result Result { get; set; }
    /// <summary>
    /// The module's current user action watch value. A value of UserAction.None indicates
    /// that this value is unset or that there was an error retrieving this information.
    /// </summary>
    public UserAction UserAction { get; set; }
  }

  /// <summary>
  /// Request to retrieve a specific module's user action watch value.
  /// </summary>
  [Route("/api/context/settings/modules/startables/{ModuleID}", "GET")]
  public class GetUserActionModuleIDRequest : IReturn<GetUserActionModuleIDResponse>
  {
    public Guid ModuleID { get; set; }
  }

  /// <summary>
  /// Reply to a request to stop a specific module's user action watch.
  /// </summary>
  public class GetUserActionStoppedResponse
  {
    public GetUserActionStoppedResponse()
    {
      this.Result = new Result();
    }
    /// <summary>
    /// Result of the operation.
    /// </summary>
    /// <remarks>
    /// A result value of Code.ErrorInvalidValue indicates that no module with the
    /// given ModuleID was found to be stopped.
    /// </remarks>
    public Result Result { get; set; }
    /// <summary>
    /// Whether or not the user action request was stopped.  
    /// </summary>
    public bool Stopped { get; set; }
  }

  /// <summary>
  /// Reply to a request to start a specific module's user action watch.
  /// </summary>
  public class GetUserActionStartedResponse
  {
    public GetUserActionStartedResponse()
    {
      this.Result = new Result();
    }
    /// <summary>
    /// Result of the operation.
    /// </summary>
    /// <remarks>
    /// A result value of Code.ErrorInvalidValue indicates that no module with the
    /// given ModuleID was found to be started.
    /// </remarks>
    public Result Result { get; set; }
    /// <summary>
    /// Whether or not the user action request was started.
    /// </summary>
    public bool Started { get; set; }
  }

  /// <summary>
  /// Request to stop a specific module's user action watch. Useful only for for modules with
  /// AllowsWatchStartAndStop set to True.
  /// </summary>
  [Route("/api/context/settings/modules/startables/{ModuleID}/stop", "GET")]
  public class GetUserActionStoppedRequest : IReturn<GetUserActionStoppedResponse>
  {
    public Guid ModuleID { get; set; }
  }

  /// <summary>
  /// Request to start a specific module's user action watch. Useful only for for modules with
  /// AllowsWatchStartAndStop set to True.
  /// </summary>
  [Route("/api/context/settings/modules/startables/{ModuleID}/start", "GET")]
  public class GetUserActionStartedRequest : IReturn<GetUserActionStartedResponse>
  {
    public Guid ModuleID { get; set; }
  }

  [Route("/api/updater/docker/install", "POST")]
  public class InstallDockerRequest : IReturn<DockerStatus>
  { }

  /// <summary>
  /// This path is shared with ProviderJoinGroupRequest, and only the verb tells the two apart. GET
  /// reads the group and POST joins one, and both reply with ProviderJoinGroupResponse.
  /// </summary>
  [Route("/api/updater/provider/v1/group", "GET")]
  public class ProviderGroupNameRequest : IReturn<ProviderJoinGroupResponse>
  {

  }

  [Route("/api/updater/provider/v1/group", "POST")]
  public class ProviderJoinGroupRequest : IReturn<ProviderJoinGroupResponse>
  {
    public string UpdateGroup { get; set; }
  }

  public class ProviderJoinGroupResponse
  {
    public string Status { get; set; }
    public string Name { get; set; }
  }

  [Route("/api/updater/provider/v1/abortupdate", "POST")]
  public class ProviderUpdateAbortRequest : IReturn<string>
  {

  }

  [Route("/api/updater/provider/v1/checkforupdate", "GET")]
  public class ProviderUpdateInfoRequest : IReturn<ProviderUpdateInfoResponse>
  {

  }

  /// <summary>
  /// Equals and GetHashCode carry no DataMember attribute, so they play no part in serialization.
  /// </summary>
  [Serializable]
  [DataContract]
  public class ProviderUpdateInfoResponse
  {
    [DataMember]
    public string Status { get; set; }
    [DataMember]
    public string Version { get; set; }
    [DataMember]
    public int ID { get; set; }

    // We need Equals for Unit Tests
    public override bool Equals(object obj)
    {
      return Equals(obj as ProviderUpdateInfoResponse);
    }

    public bool Equals(ProviderUpdateInfoResponse other)
    {
      // If parameter is null, return false.
      if (Object.ReferenceEquals(other, null))
      {
        return false;
      }

      // Optimization for a common success case.
      if (Object.ReferenceEquals(this, other))
      {
        return true;
      }

      // If run-time types are not exactly the same, return false.
      if (this.GetType() != other.GetType())
      {
        return false;
      }

      // This compares the same three fields that GetHashCode mixes, so two instances that compare
      // equal also give equal hash codes. Keep both methods in step when a field is added.
      return (Status == other.Status &&
              Version == other.Version &&
              ID == other.ID);
    }

    public override int GetHashCode()
    {
      int hash = 17;
      // Each step shifts the running hash left by 2, ORs in the bits shifted right by 30, then
      // adds the next field's hash. Starting from 17: 17 << 2 = 68 and 17 >> 30 = 0, so the first
      // step gives 68 plus the Status hash. A null Status or Version adds 0, and overflow wraps in
      // the default unchecked context.
      hash = ((hash << 2) | (hash >> 30)) + (this.Status?.GetHashCode() ?? 0);
      hash = ((hash << 2) | (hash >> 30)) + (this.Version?.GetHashCode() ?? 0);
      hash = ((hash << 2) | (hash >> 30)) + this.ID.GetHashCode();
      return hash;
    }
  }

  [Route("/api/updater/provider/v1/startupdate", "POST")]
  public class ProviderUpdateStartRequest : IReturn<ProviderUpdateStartResponse>
  {
    public int ID { get; set; }
  }

  public class ProviderUpdateStartResponse
  {
    public string Status { get; set; }

  }

  [Route("/api/updater/provider/v1/status", "GET")]
  public class ProviderUpdateStatusRequest : IReturn<ProviderUpdateStatusResponse>
  {

  }

  [Serializable]
  [DataContract]
  public class ProviderUpdateStatusResponse
  {
    [DataMember]
    public string Status { get; set; }
    [DataMember]
    public int CurrentStage { get; set; }
    [DataMember]
    public int TotalStages { get; set; }
    [DataMember]
    public string CurrentStageType { get; set; }
    [DataMember]
    public int PercentComplete { get; set; }
  }

  /// <summary>
  /// Reply to a request to set a specific module's user action watch.
  /// </summary>
  public class SetUserActionResponse
  {
    public SetUserActionResponse()
    {
      this.Result = new Result();
    }
    /// <summary>
    /// Result of the operation.
    /// </summary>
    /// <remarks>
    /// A result value of Code.ErrorInvalidValue indicates that no module with the
    /// given ModuleID was found.
    /// </remarks>
    public Result Result { get; set; }
    /// <summary>
    /// The user action that you submitted. The value set here is only indicative if the Result
    /// field indicates that the operation succeeded.
    /// </summary>
    public UserAction UserAction { get; set; }
  }

  /// <summary>
  /// Request to set the user action watch for a specific module.
  /// </summary>
  [Route("/api/context/settings/modules/startables/{ModuleID}/{UserAction}", "PUT")]
  public class SetUserActionRequest : IReturn<SetUserActionResponse>
  {
    public Guid ModuleID { get; set; }
    public UserAction UserAction { get; set; }
  }

  /// <summary>
  /// Request to configure debug control settings
  /// </summary>
  [Tag("Commands")]
  [Route("/api/command/DebugControlString", "POST",
	  Summary = "Apply a debug control command request.")]
  public class ConfigureDebugControlRequest : IReturn<ConfigureDebugControlResponse>
  {
    [ApiMember(Description = "Debug control string.", IsRequired = true, Name = "ControlString",
      ParameterType = "body")]
    public string ControlString { get; set; }
  }

  /// <summary>
  /// Response to the ConfigureDebugControlRequest request.
  /// </summary>
  [Api(Description = "Response to the ConfigureDebugControlRequest request.")]
  public class ConfigureDebugControlResponse
  {
    [ApiMember(Description = "Result of the operation.", IsRequired = true, Name = "Result")]
    public Result Result { get; set; }
  }

  [Tag("Commands")]
  [Route("/api/command/create_log_package", "POST",
    Summary = "Creates a new log package for retrieval.")]
  public class CreateLogPackageRequest : IReturn<CreateLogPackageResponse>
  {
    [ApiMember(Description = "Type of package to create.", IsRequired = true, Name = "PackageType",
      ParameterType = "model")]
    [ApiAllowableValues("PackageType", typeof(LogFileType))]
    public LogFileType PackageType { get; set; }

    [ApiMember(Description = "Password used to encrypt the log file. Restricted to up to 16 alphanumeric characters.",
      IsRequired = true, Name = "PackagePassword", ParameterType = "model")]
    [ApiAllowableValues("PackagePassword", typeof(string))]
    public string PackagePassword { get; set; }
  }

  /// <summary>
  /// Response to the CreateLogPackageRequest request.
  /// </summary>
  [Api(Description = "Response to the CreateLogPackageRequest request.")]
  public class CreateLogPackageResponse
  {
    public CreateLogPackageResponse()
    {
      // The list starts empty rather than null, so callers can add to it or enumerate it without a
      // null check.
      this.PackagesDetails = new List<PackageDetails>();
    }

    [ApiMember(Description = "List containing the details of the package created. Each package's detail contains the relative URL where the package can be retrieved via a GET request.",
      IsRequired = true, Name = "PackagesDetails", AllowMultiple=true)]
    public List<PackageDetails> PackagesDetails { get; set; }

    [ApiMember(Description = "Status of the response.",
      IsRequired = true, Name = "ResponseStatus")]
    public ResponseStatus ResponseStatus { get; set; }
  }

  // Note that this route expects the authorized user to be in a shared context (e.g. Video Library).
  [Route("/api/shared/create_log_package", "POST")]
  public class CreateSharedLogPackageRequest : IReturn<CreateLogPackageResponse>
  {
    public LogFileType PackageType { get; set; }
  }

  [Route("/api/updater/deletelogs", "DELETE")]
  public class DeleteAllLogsRequest : IReturn<string>
  {

  }

  [Tag("Commands")]
  [Route("/api/command/files/log_files", "DELETE",
    Summary = "Deletes the content of the existing log files.")]
  public class DeleteLogFilesRequest : IReturn<Result>
  {
    [ApiMember(Description = "Indicates how deletion is to occur and what gets deleted.", IsRequired = true,
      Name = "Criteria")]
    [ApiAllowableValues("Criteria", typeof(LogDeletionCriteria))]
    public LogDeletionCriteria Criteria { get; set; }
  }

  [Route("/api/updater/delete", "DELETE")]
  [Route("/api/updater/delete/{FileName*}")]
  public class DeleteUpdaterFileRequest : IReturn<string>
  {
    public string FileName { get; set; }
  }

  /// <summary>
  /// Request to eject the usb by its id.
  /// </summary>
  [Route("/api/usb/{Id}/eject", "POST")]
  public class EjectRequest : IReturn<EjectResponse>
  {
    public string Id { get; set; }
  }

  /// <summary>
  /// The response from the <see cref="EjectRequest"/>.
  /// </summary>
  public class EjectResponse
  {
    public Result Result { get; set; }
  }

  [Route("/api/updater/req", "POST")]
  public class EnableSshRequest : IReturn<UpdateResponse>
  { 
    public string RequestContents { get; set; }
  }

  [Route("/api/updater/md5", "GET")]
  public class FileMd5Request : IReturn<FileMd5Response>
  {
    public string FileName { get; set; }
  }

  public class FileMd5Response
  {
    public string Md5Sum { get; set; }
  }

  [Route("/api/updater/size", "GET")]
  public class FileSizeRequest : IReturn<FileSizeResponse>
  {
    public string FileName { get; set; }
  }

  public class FileSizeResponse
  {
    public long Size { get; set; }
  }

  [Tag("User management")]
  [Route("/api/users/firstadmin", "PUT",
  Summary = "Request to create the first non-default admin user.")]
  public class FirstAdminUserRequest : IReturn<AggregateResult>
  {
    [ApiMember(Description = "Name of the new user.", IsRequired = true, Name = "UserName", ParameterType = "model")]
    public string UserName { get; set; }

    [ApiMember(Description = "Password of the new user", IsRequired = true, Name = "Password",
      ParameterType = "model")]
    public string Password { get; set; }
  }

  [Route("/api/talmevel/public/formatssd", "POST")]
  public class FormatSsdRequest : IReturn<UpdateResponse>
  {
    public bool RestartServiceAfterFormat { get; set; }
  }

  [Route("/api/command/syslog/local/processes", "GET")]
  public class GetAllLocalSyslogConfigurationsRequest : IReturn<IEnumerable<LocalSyslogConfiguration>>
  {
  }

  [Route("/api/command/syslog/remote/processes", "GET")]
  public class GetAllRemoteSyslogConfigurationsRequest : IReturn<IEnumerable<RemoteSyslogConfiguration>>
  {
  }

  [Route("/api/context/dynamicsettings/default", "GET")]
  public class GetDefaultDynamicSettingsRequest : IReturn<DynamicSettings>
  {
  }
}
