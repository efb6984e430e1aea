using System.Collections.Generic;

namespace System.Collections.Generic
{
    /// <summary>
    /// A function that returns a value when the specific <paramref name="value"/> exists in a <see cref="Dictionary{Tkey, Tvalue}"/>.
    /// </summary>
    /// <typeparam name="TValue"></typeparam>
    /// <param name="value">When this function has returned, <paramref name="value"/> contains the original value associated the desired value type, or the default value for the type of the <typeparamref name="TValue"/> parameter if the <see cref="Dictionary{Tkey, Tvalue}"/> doesn't contain the value. This parameter is passed uninitialized.</param>
    /// <returns><c>true</c> if the <see cref="Dictionary{Tkey, Tvalue}"/> contains the specified <paramref name="value"/>; otherwise, false.</returns>
    internal delegate bool TryGetValueDelegate<TValue>(out TValue value);

    /// <summary>
    /// A function that returns a value when the specific <paramref name="key"/> exists in a <see cref="Dictionary{Tkey, Tvalue}"/>.
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    /// <param name="key">When this function has returned, <paramref name="key"/> contains the original key associated with the desired value, or the default value for the type of the <typeparamref name="TKey"/> parameter if the <see cref="Dictionary{Tkey, Tvalue}"/> doesn't contain the value. This parameter is passed uninitialized.</param>
    /// <param name="value">When this function has returned, <paramref name="value"/> contains the original value associated the desired value, or the default value for the type of the <typeparamref name="TValue"/> parameter if the <see cref="Dictionary{Tkey, Tvalue}"/> doesn't contain the value. This parameter is passed uninitialized.</param>
    /// <returns><c>true</c> if the <see cref="Dictionary{Tkey, Tvalue}"/> contains the specified <paramref name="key"/>; otherwise, false.</returns>
    internal delegate bool TryGetValueDelegate<in TKey, TValue>(TKey key, out TValue value);

    /// <summary>
    /// A function that returns a value when the specific <paramref name="key"/> exists in a <see cref="Dictionary{Tkey, Tvalue}"/>.
    /// </summary>
    /// <typeparam name="TKey1"></typeparam>
    /// <typeparam name="TKey2"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    /// <param name="key">The key of the value to get.</param>
    /// <param name="key2">The key2 of the value to get.</param>
    /// <param name="value">When this function has returned, <paramref name="value"/> contains the original value associated the desired value, or the default value for the type of the <typeparamref name="TValue"/> parameter if the <see cref="Dictionary{Tkey, Tvalue}"/> doesn't contain the value. This parameter is passed uninitialized.</param>
    /// <returns><c>true</c> if the <see cref="Dictionary{TKey1, TKey2, TValue}"/> contains the specified <paramref name="key"/>, <paramref name="key2"/>; otherwise, false.</returns>
    internal delegate bool TryGetValueDelegate<in TKey1, in TKey2, TValue>(TKey1 key, TKey2 key2, out TValue value);

    internal static class ExtensionMethods
    {
        /// <summary>
        /// Gets the first item that matches the predicate.
        /// </summary>
        /// <returns><c>true</c> if an item matches; otherwise, false, with the default value in <paramref name="item"/>.</returns>
        public static bool TryGetFirst<T>(this IEnumerable<T> source, Func<T, bool> predicate, out T item)
        {
            foreach (var candidate in source)
            {
                if (predicate(candidate))
                {
                    item = candidate;
                    return true;
                }
            }

            item = default(T);
            return false;
        }
    }
}
