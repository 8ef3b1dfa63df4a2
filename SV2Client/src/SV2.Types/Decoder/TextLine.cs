/*
 * Defines a video-source module with no settings beyond those in ModuleBase, whose outputs form a
 * list that CanConnect limits to VideoPanel modules. Equality, hashing and cloning defer to the
 * base module, so the Outs list does not affect whether two TextLine instances are equal. ToString
 * appends the number of outputs and their IDs.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder
{
	/// <summary>
	/// Settings for the Textline device module
	/// </summary>
	[Serializable][DataContract][Api(Description = "The Textline Pipeline module.")]
	public class TextLine : ModuleBase<TextLineSettings>, IVideoSource, IOutModules
	{
		#region properties implementation

		/// <summary>
		/// The list is created up front, so a new TextLine reports 0 outputs and can take several
		/// VideoPanel connections.
		/// </summary>
		[DataMember]
		[ApiMember(Name = "Outs", Description = "A collection of modules connected at the output of this module. The TextLine.Outs can be one or many VideoPanel modules.", AllowMultiple = true)]
		public System.Collections.Generic.List<IModule> Outs { get; set; } = new System.Collections.Generic.List<IModule>();

		#endregion

		#region instance IEquatable implementation

		/// <summary>
		/// When left is null, the result is true only if right is also null; otherwise Equals
		/// decides.
		/// </summary>
		public static bool operator ==(TextLine left, TextLine right) => left?.Equals(right) ?? right is null;

		public static bool operator !=(TextLine left, TextLine right) => !(left == right);

		public override bool Equals(object obj) => Equals(obj as TextLine);

		public override bool Equals(IModule other) => Equals(other as TextLine);

		/// <summary>
		/// Only the base module state is compared; Outs is ignored.
		/// </summary>
		public bool Equals(TextLine other)
		{
			if (ReferenceEquals(this, other))
				return true;
			if (other is null)
				return false;
			return base.Equals(other);
		}

		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// A null Outs list is reported with a count of 0.
		/// </summary>
		public override string ToString() => base.ToString() + string.Format(CultureInfo.InvariantCulture, string.Format("Outputs ({0}) = {1}", Outs?.Count ?? 0,
			FormatIDsFromModuleCollection(Outs)));

		#endregion

		public override object DeepClone() => DeepClone(new TextLine());

		/// <summary>
		/// Only the Out endpoint is accepted, and only for the exact VideoPanel type.
		/// </summary>
		public override bool CanConnect(ModuleEndpoint endPoint, Type moduleType) => endPoint == ModuleEndpoint.Out && moduleType == typeof(VideoPanel);
	}
}
