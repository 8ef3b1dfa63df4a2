/*
 * Declares the contracts for pipeline modules: each module has a Guid identity, deep cloning,
 * equality with other modules and a CanConnect check per ModuleEndpoint, and four interfaces add a
 * single or list-valued In/Ins or Out/Outs link. A second namespace adds decoder contracts for a
 * port index, a stream's name and URIs, HTTP status codes, and file types and operations.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;


namespace SV2.Types {
	public interface IDeepCloneable
	{
		/// <summary>
		/// Returns object, so callers must cast the copy back to its concrete type.
		/// </summary>
		object DeepClone();
	}

	public interface IModule : IDeepCloneable, IEquatable<IModule>
	{

		Guid ModuleID
		{
			get; set;
		}


		bool CanConnect(ModuleEndpoint endPoint, Type moduleType);

	}

	public interface IInModules : IModule, IDeepCloneable, IEquatable<IModule>
	{

		List<IModule> Ins
		{
			get; set;
		}

	}

	public interface IInModule : IModule, IDeepCloneable, IEquatable<IModule>
	{

		IModule In
		{
			get; set;
		}

	}

	public interface IOutModules : IModule, IDeepCloneable, IEquatable<IModule>
	{

		List<IModule> Outs
		{
			get; set;
		}

	}

	public interface IOutModule : IModule, IDeepCloneable, IEquatable<IModule>
	{

		IModule Out
		{
			get; set;
		}
	}

	public interface IPipelineInformation
	{
		InputInformation[] InputsInformation { get; set; }

		OutputInformation[] OutputsInformation { get; set; }

		int InputCount { get; set; }

		int OutputCount { get; set; }

	}
}

namespace SV2.Types.Decoder
{

	public interface IGetPortIndex
	{
		int PortIndex
		{
			get;
		}
	}

	public interface IStreamIdentity
	{
		string FriendlyName
		{
			get;
		}

		Uri Uri
		{
			get;
		}

		Uri PrettyUri
		{
			get;
		}
	}

	public enum HttpExtendedStatusCode
	{
		// HTTP Status codes extended past the standard
		InvalidSessionId = 421,
		UnprocessableEntity = 422,
		FailedDependancy = 424,
	}


	public enum FileType
	{
		MP4 = 0,
		FragmentedMP4 = 1,
		H264 = 2,
		JPEG = 3,
		PNG = 4,
	}

	public enum FileOperation
	{
		Download = 0,
		Upload = 1,
		Delete = 2,
		None = 3
	}

}
