/*
 * Accumulates an int hash from a series of values, where each Add folds one value's hash into the
 * running state through UpdateHash. The order of Add calls matters, because each step multiplies
 * the prior state and mixes in a position counter. The result is read through Hash or the implicit
 * conversion to int, which Device.GetHashCode returns directly.
 */
using System.Collections.Generic;

namespace PELVELIN.SSDP
{
    internal class HashCodeBuilder
    {
        private int hash;
        /// <summary>
        /// Counts the values mixed in so far; it is added to each new value's hash, so equal values
        /// at different positions contribute differently.
        /// </summary>
        private int counter;

        public HashCodeBuilder(int initialHashCode = 0)
        {
            hash = initialHashCode;
            counter = 0;
        }

        public int Hash => hash;

        public static implicit operator int(HashCodeBuilder hashCodeBuilder)
        {
            return hashCodeBuilder.hash;
        }

        public delegate int HashCodeGeneratorDelegate(object obj);

        public static int DefaultHashCodeGenerator(object obj)
        {
            if (obj == null)
            {
                return 0;
            }

            return obj.GetHashCode();
        }

        public void Add(object obj, HashCodeGeneratorDelegate hashCodeGen = null)
        {
            hashCodeGen = hashCodeGen ?? DefaultHashCodeGenerator;
            var objHash = hashCodeGen(obj);
            UpdateHash(objHash);
        }

        public void Add<T>(T obj, IEqualityComparer<T> equalityComparer)
        {
            // A null comparer still advances the counter, with a hash of 0.
            var objHash = equalityComparer != null ? equalityComparer.GetHashCode(obj) : 0;
            UpdateHash(objHash);
        }

        public void Add<T>(IEnumerable<T> objects, HashCodeGeneratorDelegate hashCodeGen = null)
        {
            // A null or empty sequence leaves both the hash and the counter unchanged, so the two
            // hash alike.
            if (objects != null)
            {
                hashCodeGen = hashCodeGen ?? DefaultHashCodeGenerator;
                foreach (var obj in objects)
                {
                    var objHash = hashCodeGen(obj);
                    UpdateHash(objHash);
                }
            }
        }

        public void Add(int integer)
        {
            UpdateHash(integer.GetHashCode());
        }

        public void Add(long longInteger)
        {
            UpdateHash(longInteger.GetHashCode());
        }

        public void Add(double doubleNumber)
        {
            UpdateHash(doubleNumber.GetHashCode());
        }

        public void Add(string stringValue)
        {
            var stringHash = stringValue != null ? stringValue.GetHashCode() : 0;
            UpdateHash(stringHash);
        }

        private void UpdateHash(int newHash)
        {
            // Widening to long keeps the product by 31 from overflowing before the fold. Example
            // from a fresh builder: after one null string (hash 0, counter 1), adding 5 gives 0*31
            // ^ (5+1) = 6; adding 5 again gives 186 ^ 7 = 189.
            long longHash = hash;
            longHash *= 31;
            longHash ^= (newHash + counter);
            // Folds the upper 32 bits onto the lower 32, so bits carried past int range still
            // affect the result.
            hash = (((int)(longHash >> 0x20)) ^ ((int)longHash));
            counter++;
        }
    }
}
