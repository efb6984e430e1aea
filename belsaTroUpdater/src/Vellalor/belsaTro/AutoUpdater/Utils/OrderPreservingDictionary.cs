using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.belsaTro.AutoUpdater.Utils
{
    /// <summary>
    /// Classe permettant de gérer les dictionnaires dont il est nécessaire de préserver l'ordre d'ajout des éléments.
    /// </summary>
    /// <typeparam name="TKey">Type de la clé.</typeparam>
    /// <typeparam name="TValue">Type de la valeur.</typeparam>
    internal class OrderPreservingDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        #region Fields

        /// <summary>
        /// When this is null, keys are compared with object.Equals; with a comparer such as a
        /// case-insensitive one, "Url" and "URL" count as the same key.
        /// </summary>
        private IEqualityComparer<TKey> _Comparer;
        /// <summary>
        /// Entries live in a list, so enumeration follows insertion order. Every lookup is a linear
        /// scan, which is fine for small INI sections but grows with the entry count.
        /// </summary>
        private IList<KeyValuePair<TKey, TValue>> _InternalCollection;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="OrderPreservingDictionary&lt;TKey, TValue&gt;" />.
        /// </summary>
        public OrderPreservingDictionary()
        {
            _InternalCollection = new List<KeyValuePair<TKey, TValue>>();
        }

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="OrderPreservingDictionary&lt;TKey, TValue&gt;" />.
        /// </summary>
        /// <param name="comparer">
        /// Le System.Collections.Generic.IEqualityComparer&lt;T&gt; à utiliser lors du test d'égalité
        /// de clés pour le dictionnaire, ou null pour utiliser le System.Collections.Generic.EqualityComparer&lt;T&gt;
        /// implémentation générique par défaut pour le type de la clé.
        /// </param>
        public OrderPreservingDictionary(IEqualityComparer<TKey> comparer)
            : this()
        {
            _Comparer = comparer;
        }

        #endregion Constructors

        #region Interfaces implementation : IDictionary<TKey, TValue>

        /// <summary>
        /// Obtient le nombre d'éléments contenus dans le dictionnaire.
        /// </summary>
        public int Count
        {
            get { return _InternalCollection.Count; }
        }

        /// <summary>
        /// Obtient une valeur indiquant si la System.Collections.Generic.ICollection&lt;T&gt; est en lecture seule.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Ajoute un élément à la System.Collections.Generic.ICollection&lt;T&gt;
        /// </summary>
        /// <param name="item">Objet à ajouter à System.Collections.Generic.ICollection&lt;T&gt;.</param>
        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            // Pairs added through the collection interface go through the same duplicate check as
            // Add.
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// Supprime tous les éléments du System.Collections.Generic.ICollection&lt;T&gt;.
        /// </summary>
        public void Clear()
        {
            _InternalCollection.Clear();
        }

        /// <summary>
        /// Détermine si le System.Collections.Generic.ICollection&lt;T&gt;  contient une valeur spécifique.
        /// </summary>
        /// <param name="item">Objet à localiser dans la System.Collections.Generic.ICollection&lt;T&gt;.</param>
        /// <returns>
        /// true si elem est trouvé dans la System.Collections.Generic.ICollection&lt;T&gt;
        /// dans le cas contraire, false.
        /// </returns>
        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            TValue value;
            // A pair is matched only when its key is found and its value is equal by
            // object.Equals. The comparer applies to keys only, never to values.
            return TryGetValue(item.Key, out value) && object.Equals(item.Value, value);
        }

        /// <summary>
        /// Copie les éléments du System.Collections.Generic.ICollection&lt;T&gt; dans un
        /// System.Array, à partir d'un System.Array index particulier.
        /// </summary>
        /// <param name="array">
        /// Le unidimensionnel System.Array qui est la destination des éléments copiés
        /// à partir du System.Collections.Generic.ICollection&lt;T&gt;. Le System.Array doit avoir
        /// que l'indexation commence au moins 0.
        /// </param>
        /// <param name="arrayIndex">L’index de base zéro dans l'tableau où la copie commence.</param>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            _InternalCollection.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Supprime la première occurrence d'une valeur spécifique d'un System.Collections.Generic.ICollection&lt;T&gt;.
        /// </summary>
        /// <param name="item">Objet à supprimer du System.Collections.Generic.ICollection&lt;T&gt;.</param>
        /// <returns>
        /// true si l'élément est supprimé avec succès dans le cas contraire, false. Cette méthode
        /// retourne également la valeur false si item chaîne pas dans le la System.Collections.Generic.ICollection&lt;T&gt;.
        /// </returns>
        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            TValue value;
            // The pair is removed only when both key and value match, so a pair holding a stale
            // value leaves the entry in place.
            return TryGetValue(item.Key, out value) && object.Equals(item.Value, value) && Remove(item.Key);
        }

        /// <summary>
        /// Obtient un System.Collections.Generic.ICollection&lt;T&gt; contenant les clés du System.Collections.Generic.IDictionary&lt;TKey,
        /// TValue&gt;.
        /// </summary>
        public ICollection<TKey> Keys
        {
            // Keys and Values return array snapshots in insertion order. Later changes to the
            // dictionary do not show up in an earlier snapshot.
            get { return _InternalCollection.Select(x => x.Key).ToArray(); }
        }

        /// <summary>
        /// Obtient un System.Collections.Generic.ICollection&lt;T&gt; contenant les valeurs dans le
        /// System.Collections.Generic.IDictionary&lt;TKey, TValue&gt;.
        /// </summary>
        public ICollection<TValue> Values
        {
            get { return _InternalCollection.Select(x => x.Value).ToArray(); }
        }

        /// <summary>
        /// Obtient ou définit l'élément avec la clé spécifiée.
        /// </summary>
        /// <param name="key">La clé de l'élément à obtenir ou à définir.</param>
        /// <returns>L'élément à la clé spécifiée.</returns>
        public TValue this[TKey key]
        {
            get
            {
                var index = IndexOfKey(key);
                if (index < 0)
                {
                    // An unknown key throws InvalidOperationException here, not
                    // KeyNotFoundException as Dictionary does, so callers catching the usual
                    // exception will not catch this one.
                    throw new InvalidOperationException();
                }

                return _InternalCollection[index].Value;
            }
            set
            {
                var index = IndexOfKey(key);
                if (index > -1)
                {
                    // Updating a key rebuilds the pair in place at the same index, which keeps its
                    // position in the order. The stored key is kept, so with a case-insensitive
                    // comparer the first spelling survives.
                    _InternalCollection[index] = new KeyValuePair<TKey, TValue>(_InternalCollection[index].Key, value);
                }
                else
                {
                    // A new key set through the indexer is appended at the end, after every
                    // existing entry.
                    Add(key, value);
                }
            }
        }

        /// <summary>
        /// Ajoute un élément avec la clé et la valeur fournies pour System.Collections.Generic.IDictionary&lt;TKey,
        /// TValue&gt;.
        /// </summary>
        /// <param name="key">L’ Objet à utiliser comme clé de l’élément à ajouter.</param>
        /// <param name="value">L’ Objet à utiliser en tant que valeur de l'élément à ajouter.</param>
        public void Add(TKey key, TValue value)
        {
            // A duplicate key is rejected to keep keys unique under the active comparer. This
            // throws InvalidOperationException rather than ArgumentException.
            if (IndexOfKey(key) > -1)
            {
                throw new InvalidOperationException();
            }

            _InternalCollection.Add(new KeyValuePair<TKey, TValue>(key, value));
        }

        /// <summary>
        /// Détermine si le System.Collections.Generic.IDictionary&lt;TKey, TValue&gt; contient un
        /// élément avec la clé spécifiée.
        /// </summary>
        /// <param name="key">La clé à localiser dans le System.Collections.Generic.IDictionary&lt;TKey, TValue&gt;.</param>
        /// <returns>true si le System.Collections.Generic.IDictionary&lt;TKey, TValue&gt; contient un élément avec la clé; dans le cas contraire, false.</returns>
        public bool ContainsKey(TKey key)
        {
            return IndexOfKey(key) > -1;
        }

        /// <summary>
        /// Supprime l'élément avec la clé spécifiée du System.Collections.Generic.IDictionary&lt;TKey,
        /// TValue&gt;.
        /// </summary>
        /// <param name="key">La clé de l'élément à supprimer.</param>
        /// <returns>
        /// true si l'élément est supprimé avec succès dans le cas contraire, false. Cette méthode
        /// retourne également la valeur false si key chaîne pas dans le la System.Collections.Generic.IDictionary&lt;TKey,
        /// TValue&gt;.
        /// </returns>
        public bool Remove(TKey key)
        {
            var index = IndexOfKey(key);
            if (index > -1)
            {
                // RemoveAt shifts later entries down one place, so the relative order of the
                // remaining entries is kept.
                _InternalCollection.RemoveAt(index);
            }

            return index > -1;
        }

        /// <summary>
        /// Essaie d'obtenir la valeur associée à la clé spécifiée.
        /// </summary>
        /// <param name="key">La clé dont la valeur à obtenir.</param>
        /// <param name="value">Lorsque cette méthode est retournée, contient la valeur associée à la clé spécifiée, si la clé est trouvée dans le System.Collections.Generic.IDictionary&lt;TKey,
        /// TValue&gt; ; dans le cas contraire, la
        /// la valeur par défaut pour le type du paramètre value. Ce paramètre est passé non initialisé.</param>
        /// <returns>true si le System.Collections.Generic.IDictionary&lt;TKey, TValue&gt; contient un élément avec la clé spécifiée; dans le cas contraire, false.</returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            var index = IndexOfKey(key);
            // When the key is missing, value gets default(TValue), which is null for the string
            // values used with INI files.
            value = (index > -1) ? _InternalCollection[index].Value : default(TValue);
            return index > -1;
        }

        #region Interfaces implementation : IEnumerable

        /// <summary>
        /// Retourne un énumérateur qui itère dans une collection.
        /// </summary>
        /// <returns>
        /// Un System.Collections.IEnumerator qui peut être utilisé pour itérer dans la collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion Interfaces implementation : IEnumerable

        /// <summary>
        /// Retourne un énumérateur qui itère dans une collection.
        /// </summary>
        /// <returns>
        /// Un System.Collections.IEnumerator qui peut être utilisé pour itérer dans la collection.
        /// </returns>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // This returns the list's own enumerator, so changing the dictionary during a foreach
            // throws InvalidOperationException.
            return _InternalCollection.GetEnumerator();
        }

        #endregion Interfaces implementation : IDictionary<TKey, TValue>

        #region Methods

        /// <summary>
        /// Recherche l'élément avec la clé spécifiée.
        /// </summary>
        /// <param name="key">La clé à rechercher dans le dictionnaire.</param>
        /// <returns></returns>
        private int IndexOfKey(TKey key)
        {
            int index = -1;
            if (_Comparer != null)
            {
                for (var i = 0; i < _InternalCollection.Count; i++)
                {
                    // The first match wins. Uniqueness is kept by Add and the indexer, so at most
                    // one entry can match.
                    if (_Comparer.Equals(_InternalCollection[i].Key, key))
                    {
                        index = i;
                        break;
                    }
                }
            }
            else
            {
                for (var i = 0; i < _InternalCollection.Count; i++)
                {
                    // object.Equals accepts a null key and treats two nulls as equal, so a single
                    // null key can be stored.
                    if (object.Equals(_InternalCollection[i].Key, key))
                    {
                        index = i;
                        break;
                    }
                }
            }

            return index;
        }

        #endregion Methods
    }
}
