using System;
using System.Runtime.Serialization;
using System.Text;
using System.Globalization;

namespace SV2.Types
{
	/// <summary>
	/// Class that holds the configuration of a Stream-out module.
	/// This module is the end module of the video-output chain.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Streamer<TProtocolSettings> : ModuleBase<TProtocolSettings>, IInModule, IEquatable<Streamer<TProtocolSettings>>
		where TProtocolSettings: StreamingProtocolSettingsBase, new()
	{
		#region  Properties

		[DataMember]
		public IModule In { get; set; }
		#endregion

		#region Ctor

		public Streamer()
		{
		}
		#endregion

		#region Equals/operators/hash

		public static bool operator ==(Streamer<TProtocolSettings> left, Streamer<TProtocolSettings> right)
		{
			if (ReferenceEquals(left, right))
			{
				return true;
			}

			// Casting to object avoids recursing into this operator. Two nulls were already
			// matched by ReferenceEquals.
			if ((object)left == null || (object)right == null)
			{
				return false;
			}
			
			return left.Equals(right);
		}

		public static bool operator !=(Streamer<TProtocolSettings> left, Streamer<TProtocolSettings> right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as Streamer<TProtocolSettings>);
		}

		public override bool Equals(IModule other)
		{
			if (other == null)
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			// Runtime types must match exactly, so the cast below always succeeds and never passes
			// null on.
			if (this.GetType() != other.GetType())
			{
				return false;
			}

			return Equals(other as Streamer<TProtocolSettings>);
		}

		public bool Equals(Streamer<TProtocolSettings> other)
		{
			if ((object)other == null)
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			if (this.GetType() != other.GetType())
			{
				return false;
			}

			// Equality and hash defer entirely to the base module. In is not compared in this
			// class.
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion

		public override string ToString()
		{
			// The input appears only by its module ID, or as "None" when nothing is connected.
			return base.ToString() + string.Format(CultureInfo.InvariantCulture, ", Input = {0}", In?.ModuleID.ToString() ?? "None");
		}

		#region Public methods

		public override object DeepClone()
		{
			return DeepClone(new Streamer<TProtocolSettings>());
		}

		/// <summary>
		/// Determines whether the specified module can be connected or not.
		/// </summary>
		/// <param name="endPoint">The end point.</param>
		/// <param name="moduleType">Type of the module to be connected.</param>
		/// <returns>Boolean value indicating whether or not the module can be connected.</returns>
		public override bool CanConnect(ModuleEndpoint endPoint, Type moduleType)
		{
			switch (endPoint)
			{
				case ModuleEndpoint.In:
					// Only an input whose type is exactly Encoder is accepted, so a type derived
					// from Encoder fails this check. Every other endpoint refuses all connections.
					return moduleType == typeof(Encoder);

				default: return false;
			}
		}
		#endregion
	}
}
