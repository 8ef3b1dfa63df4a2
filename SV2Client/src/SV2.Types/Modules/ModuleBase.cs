namespace SV2.Types
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.Serialization;
    using ServiceStack;
    /// <summary>
    /// Base class for modules.
    /// </summary>
    /// <typeparam name="TSettings">Type of the settings associated with the module.</typeparam>
    [Serializable]
    [DataContract]
    [Api("Base Module class.")]
    public abstract class ModuleBase<TSettings> : IModule, IEquatable<ModuleBase<TSettings>>
        where TSettings : class, IDeepCloneable, new()
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleBase{TSettings}"/> class.
        /// </summary>
        public ModuleBase()
        {
            // Each construction gets a fresh ID. Because equality includes ModuleID, two new
            // modules with identical settings are unequal.
            this.ModuleID = Guid.NewGuid();
            // The new() constraint lets the base supply default settings, so Settings starts
            // non-null.
            this.Settings = new TSettings();
        }

        #endregion


        #region Properties

        /// <summary>
        /// Module's globally unique identifier.
        /// </summary>
        /// <remarks>
        /// This identifier is also used to reference the module in the Module Tree hierarchy.
        /// If the identifier is empty, the client application will assign a new unique value to it on registration.
        /// </remarks>
        [DataMember]
        [ApiMember(Name = "ModuleID", Description = "Module's globally unique identifier (GUID).")]
        public Guid ModuleID { get; set; }


        /// <summary>
        /// Module settings.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "Settings", Description = "Module settings.")]
        public TSettings Settings { get; set; }

        #endregion


        #region Operators

        /// <summary>
        /// Tests for equality between two objects.
        /// </summary>
        /// <param name="left">Left-hand side operand.</param>
        /// <param name="right">Right-hand side operand.</param>
        /// <returns>True if left is equal to right; false otherwise.</returns>
        public static bool operator ==(ModuleBase<TSettings> left, ModuleBase<TSettings> right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }

            return left.Equals(right);
        }


        /// <summary>
        /// Tests for disequality between two objects.
        /// </summary>
        /// <param name="left">Left-hand side operand.</param>
        /// <param name="right">Right-hand side operand.</param>
        /// <returns>True if left is unequal to right; false otherwise.</returns>
        public static bool operator !=(ModuleBase<TSettings> left, ModuleBase<TSettings> right)
        {
            return !(left == right);
        }

        #endregion


        #region Object overloads

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as ModuleBase<TSettings>);
        }


        /// <inheritdoc />
        public virtual bool Equals(IModule other)
        {
            // This overload accepts any IModule. The exact-type check below guarantees that the
            // later cast to ModuleBase<TSettings> succeeds.
            if (other == null)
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

            return Equals(other as ModuleBase<TSettings>);
        }


        /// <inheritdoc />
        public bool Equals(ModuleBase<TSettings> other)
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

            // Settings are compared through their own Equals, so each settings type defines what
            // value equality means for a module.
            return ModuleID == other.ModuleID
                && Settings.Equals(other.Settings);
        }


        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // ModuleID and the settings hash are combined, and a null Settings contributes 0.
                var hash = ModuleID.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + (Settings?.GetHashCode() ?? 0);

                return hash;
            }
        }


        /// <inheritdoc />
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "ID = {0}, Settings = [{1}]", ModuleID, Settings?.ToString() ?? "Missing!");
        }
        #endregion


        #region Methods

        /// <inheritdoc />
        public abstract object DeepClone();


        /// <inheritdoc/>
        public abstract bool CanConnect(ModuleEndpoint endPoint, Type moduleType);


        #region Protected methods

        /// <summary>
        /// Returns a formatted list of module identifiers.
        /// </summary>
        /// <param name="collection">List of modules whose identifiers will be formatted.</param>
        /// <returns>The formatted list of module identifiers.</returns>
        protected static string FormatIDsFromModuleCollection(IEnumerable<IModule> collection)
        {
            // This builds a bracketed, comma-separated list, such as "[id1, id2]" for two modules.
            // Null or empty input gives "[]".
            string list = string.Empty;

            if (collection != null)
            {
                foreach (var module in collection)
                {
                    // An empty string marks the first item, which opens the bracket instead of
                    // adding a separator.
                    if (list.Length != 0)
                    {
                        list = list + ", ";
                    }
                    else
                    {
                        list = "[";
                    }

                    list = list + module.ModuleID.ToString();
                }

                if (list.Length > 0)
                {
                    list = list + "]";
                }
                else
                {
                    list = "[]";
                }
            }
            else
            {
                list = "[]";
            }

            return list;
        }


        /// <summary>
        /// Clones the module and returns an independent copy.
        /// </summary>
        /// <param name="obj">Object into witch the cloned values are placed.</param>
        /// <returns>A deep copy of the module.</returns>
        protected ModuleBase<TSettings> DeepClone(ModuleBase<TSettings> obj)
        {
            // A null target yields null rather than throwing.
            if (obj == null)
            {
                return null;
            }

            // The ID is copied rather than regenerated, so the clone keeps the module's identity
            // and can compare equal to the original.
            obj.ModuleID = this.ModuleID;
            // Settings are deep-cloned so the copy can be edited independently, and a null
            // Settings stays null.
            obj.Settings = Settings?.DeepClone() as TSettings;

            return obj;
        }

        #endregion

        #endregion
    }
}
