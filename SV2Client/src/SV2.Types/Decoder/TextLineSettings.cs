using System;
using System.Globalization;
using System.Runtime.Serialization;

using ServiceStack;

namespace SV2.Types.Decoder
{
    /// <summary>
    /// The TextLine module Settings.
    /// </summary>
    [Serializable]
    [DataContract]
    [Api("The TextLine module Settings.")]
    public class TextLineSettings : IEquatable<TextLineSettings>, IDeepCloneable
    {
        /// <summary>
        /// The TextLine module Settings.
        /// </summary>
        public TextLineSettings()
        {
            // Defaults are empty text, all-zero rectangles, no scrolling, and opaque white text on
            // an opaque black background.
            this.TextLine = String.Empty;
            TextRect = new Rectangle { Left = 0, Top = 0, Right = 0, Bottom = 0 };
            BackgroundRect = new Rectangle { Left = 0, Top = 0, Right = 0, Bottom = 0 };
            ScrollingSpeed = 0;
            TextColor = new ArgbPixel { Red = 255, Green = 255, Blue = 255, Alpha = 255 };
            BackgroundColor = new ArgbPixel { Red = 0, Green = 0, Blue = 0, Alpha = 255 };				//	0xFF000000 = opaque BLACK


        }

        /// <summary>
        /// Represents the Line of displayed text.
        /// </summary>
		[DataMember]
		[ApiMember(Name = "TextLine", Description = "The Line of text to be rendered.", IsRequired = true)]
        public String TextLine { get; set; }


        /// <summary>
        /// The display area occupied by the text.
        /// </summary>
		[DataMember]
		[ApiMember(Name = "TextRect", Description = "The text rectangle area. The Left and Top coordinates are the upper left corner position of the text, and its height is the letter size.", IsRequired = true)]
        public Rectangle TextRect { get; set; }	//	Left and Top are the upper left corner position of the text, and its height is the letter size.


        /// <summary>
        /// The display area occupied by the background color.
        /// </summary>
		[DataMember]
		[ApiMember(Name = "BackgroundRect", Description = "The background color rectangle area. Both coordinates Right and Bottom must be greater than 0, and smaller than or equal to 4096 pixels.", IsRequired = true)]
        public Rectangle BackgroundRect { get; set; }


        /// <summary>
        /// The horizontal text scrolling speed. 
        /// Text line scrolling occurs if the speed factor is greater than 0.
        /// </summary>
		[DataMember]
		[ApiMember(Name = "ScrollingSpeed", Description = "The horizontal speed factor at which the text scrolls. Text line scrolling occurs if the speed is greater than 0.", IsRequired = true)]
        public int ScrollingSpeed { get; set; }


        /// <summary>
        /// The text color.
        /// </summary>
		[DataMember]
		[ApiMember(Name = "TextColor", Description = "The text color.", IsRequired = true)]
        public ArgbPixel TextColor { get; set; }	//	ARGB pixel format


        /// <summary>
        /// The color of the area containing the text.
        /// </summary>
		[DataMember]
		[ApiMember(Name = "BackgroundColor", Description = "The Background color of the area containing the text.", IsRequired = true)]
        public ArgbPixel BackgroundColor { get; set; }	//	ARGB pixel format



		/// <summary>
		/// Compare two structures.
		/// </summary>
		public static bool operator ==(TextLineSettings left, TextLineSettings right)
		{
			if (ReferenceEquals(left, right))
			{
				return true;
			}

			// Past the reference check, at most one side is null, and that alone makes them
			// unequal.
			if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
			{
				return false;
			}

			return left.Equals(right);
		}


		/// <summary>
		/// Compare two structures.
		/// </summary>
		public static bool operator !=(TextLineSettings left, TextLineSettings right)
		{
			return !(left == right);
		}


		public override bool Equals(object obj)
		{
			return (Equals(obj as TextLineSettings));
		}


		public bool Equals(TextLineSettings other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			if (GetType() != other.GetType())
			{
				return false;
			}

			return (TextLine == other.TextLine &&
					TextRect == other.TextRect &&
					BackgroundRect == other.BackgroundRect &&
					ScrollingSpeed == other.ScrollingSpeed &&
					TextColor == other.TextColor &&
					BackgroundColor == other.BackgroundColor);
		}


		public override int GetHashCode()
		{
			// Null or whitespace-only text adds 0. Each later step shifts the running value left
			// by two bits, ORs in its top bits, and then adds the next field. Example: a running
			// value of 1 with a field hash of 3 gives (4 | 0) + 3 = 7.
			var hash = (String.IsNullOrWhiteSpace(TextLine) ? 0 : TextLine.GetHashCode());
			// A null TextRect makes the sum null, so the ?? resets the running hash to 0. The same
			// applies to BackgroundRect on the next line.
			hash = ((hash << 2 | hash >> 30) + TextRect?.GetHashCode()) ?? 0;
			hash = ((hash << 2 | hash >> 30) + BackgroundRect?.GetHashCode()) ?? 0;

			// Unchecked lets the shifts and additions wrap instead of throwing when the project
			// compiles with overflow checking.
			unchecked
			{
				hash = ((hash << 2 | hash >> 30) + TextColor.GetHashCode());
				hash = ((hash << 2 | hash >> 30) + ScrollingSpeed.GetHashCode());
				hash = ((hash << 2 | hash >> 30) + BackgroundColor.GetHashCode());
			}

			return hash;
		}


        public override String ToString()
        {
            // Invariant culture keeps numbers the same on every machine. Blank text prints as
            // "None", and a null rectangle prints as an empty field.
            return String.Format(CultureInfo.InvariantCulture,
                        "TextLine = {0}, TextRect = {1}, BackgroundRect = {2}, ScrollingSpeed = {3}, TextColor = {4}, BgColor = {5}, ",
                        (String.IsNullOrWhiteSpace(TextLine) ? "None" : TextLine),
                        TextRect?.ToString(),
                        BackgroundRect?.ToString(),
                        ScrollingSpeed,
                        TextColor.ToString(),
                        BackgroundColor.ToString()
                        );
        }


		public virtual object DeepClone()
		{
			return DeepClone(new TextLineSettings());
		}


		/// <summary>
		/// Rectangles and colors are copied through their own DeepClone, and null stays null. The
		/// string is shared because strings are immutable. The `as` cast yields null if a clone
		/// comes back as another type.
		/// </summary>
		protected TextLineSettings DeepClone(TextLineSettings obj)
		{
			// ReSharper disable once RedundantCast
			if (obj == (TextLineSettings)null)
			{
				return null;
			}

			//	copy basic settings
			obj.TextLine = TextLine;
			obj.TextRect = TextRect?.DeepClone() as Rectangle;
			obj.BackgroundRect = BackgroundRect?.DeepClone() as Rectangle;
			obj.ScrollingSpeed = ScrollingSpeed;
			obj.TextColor = TextColor?.DeepClone() as ArgbPixel;
			obj.BackgroundColor = BackgroundColor?.DeepClone() as ArgbPixel;
			return obj;
		}
	}
}
