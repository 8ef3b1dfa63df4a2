namespace SV2.Types.Utilities
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Utility class for generating hash codes for object and collections.
    /// </summary>
    public class HashCodeBuilder
    {
        /// <summary>
        /// Create a new instance of the HashCodeBuilder class.
        /// </summary>
        /// <param name="initialHashCode">
        /// The base initial hash code.
        /// </param>
        public HashCodeBuilder(int initialHashCode = default(int))
        {
            // The counter starts at zero, counts every step, and is mixed into each one.
            this.hash = initialHashCode;
            this.counter = 0;
        }

        #region Public Properties

        /// <summary>
        /// Gets the generated hash key.
        /// </summary>
        public int Hash
        {
            get
            {
                return this.hash;
            }
        }

        #endregion

        #region Operators

        /// <summary>
        /// The implicit conversion operator to integer.
        /// </summary>
        /// <param name="hashCodeBuilder">
        /// The hash code builder.
        /// </param>
        /// <returns>
        /// The hash code.
        /// </returns>
        public static implicit operator int(HashCodeBuilder hashCodeBuilder)
        {
            // Returns the same value as Hash, so a builder can be returned directly from
            // GetHashCode.
            return hashCodeBuilder.hash;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The default hash code generator implementation.
        /// </summary>
        /// <param name="obj">
        /// The object to generate the hash code for.
        /// </param>
        /// <returns>
        /// The standard or default hash code.
        /// </returns>
        public static int DefaultHashCodeGenerator(object obj)
        {
            // Null hashes to 0, so a null member still takes a step and advances the counter.
            if (obj == null)
            {
                return 0;
            }

            return obj.GetHashCode();
        }

        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="obj">
        /// The object to hash.
        /// </param>
        /// <param name="hashCodeGen">
        /// The hash code generation delegate.
        /// </param>
        public void Add(object obj, HashCodeGeneratorDelegate hashCodeGen = null)
        {
            // A null generator falls back to DefaultHashCodeGenerator.
            this.UpdateHash((hashCodeGen ?? DefaultHashCodeGenerator)(obj));
        }

        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="obj">
        /// The object to hash.
        /// </param>
        /// <param name="equalityComparer">
        /// The equality comparer to use.
        /// </param>
        /// <typeparam name="T">
        /// Type of object to hash.
        /// </typeparam>
        public void Add<T>(T obj, IEqualityComparer<T> equalityComparer)
        {
            // A null comparer contributes 0 but still counts as one step.
            this.UpdateHash(equalityComparer != null ? equalityComparer.GetHashCode(obj) : 0);
        }

        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="objects">
        /// The objects to hash.
        /// </param>
        /// <param name="hashCodeGen">
        /// The hash code generation delegate.
        /// </param>
        /// <typeparam name="T">
        /// Type of objects to hash.
        /// </typeparam>
        public void Add<T>(IEnumerable<T> objects, HashCodeGeneratorDelegate hashCodeGen = null)
        {
            // A null or empty sequence adds nothing and leaves the counter alone; each element is
            // its own step, so element order matters.
            if (objects != null)
            {
                foreach (var obj in objects)
                {
                    this.UpdateHash((hashCodeGen ?? DefaultHashCodeGenerator)(obj));
                }
            }
        }

        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="integer">
        /// The integer.
        /// </param>
        public void Add(int integer)
        {
            this.UpdateHash(integer.GetHashCode());
        }

        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="longInteger">
        /// The long integer.
        /// </param>
        public void Add(long longInteger)
        {
            this.UpdateHash(longInteger.GetHashCode());
        }

        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="doubleNumber">
        /// The double type number.
        /// </param>
        public void Add(double doubleNumber)
        {
            this.UpdateHash(doubleNumber.GetHashCode());
        }

        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="stringValue">
        /// The string value.
        /// </param>
        public void Add(string stringValue)
        {
            // A null string contributes 0 but still counts as one step.
            this.UpdateHash(stringValue != null ? stringValue.GetHashCode() : 0); //// object.GetHashCode will fail when a string is null
        }

        #endregion

        #region Fields

        /// <summary>
        /// The hash key.
        /// </summary>
        private int hash;

        /// <summary>
        /// The hash key counter.
        /// </summary>
        private int counter;

        #endregion

        #region Methods
        /// <summary>
        /// Update the hash value.
        /// </summary>
        /// <param name="newHash">
        /// The new hash value.
        /// </param>
        private void UpdateHash(int newHash)
        {
            unchecked
            {
                // Multiplies in 64 bits so the product does not wrap, and adds the counter so the
                // same value at different positions mixes differently. Starting from 0, Add(5)
                // gives 0 ^ 5 = 5; a second Add(5) gives (5 * 31) ^ (5 + 1) = 155 ^ 6 = 157.
                var bigHash = (this.hash * 31L) ^ (newHash + this.counter);
                // Folds the high 32 bits onto the low 32 so none of the product's bits are lost.
                this.hash = (int)(bigHash >> 32) ^ (int)bigHash;
                this.counter += 1;
            }
        }

        #endregion

        /// <summary>
        /// CA1034 - Add delegate definition for passing the hash code generation 
        /// function for collections.
        /// </summary>
        /// <param name="obj">
        /// The object to genrate the hash code for.
        /// </param>
        /// <returns>
        /// The hash code.
        /// </returns>
        public delegate int HashCodeGeneratorDelegate(object obj);
    }
}
