/*
 * Holds at most one validation message per property name. It reports whether any field, any field
 * in a group, or one given field has an error.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ixrerex.Utils
{
    public class ValidationErrorDictonary
    {
        #region Properties

        private readonly Dictionary<string, string> _errDictionary = new Dictionary<string, string>();

        #endregion

        #region Methods

        /// <summary>
        /// Adding a property that already has a message replaces that message, so the latest one
        /// wins.
        /// </summary>
        public void Add(string property, string errorMsg)
        {
            if (_errDictionary.ContainsKey(property))
            {
                _errDictionary[property] = errorMsg;
            }
            else
            {
                _errDictionary.Add(property, errorMsg);
            }
        }

        public bool HasErrors
        {
            get { return (_errDictionary.Count > 0); }
        }

        /// <summary>
        /// True when at least one of the names has an entry, and an empty list gives false.
        /// </summary>
        public bool GroupHasError(params string[] properties)
        {
            return properties.Any(property => _errDictionary.ContainsKey(property));
        }

        /// <summary>
        /// Removing a name with no entry does nothing.
        /// </summary>
        public void Remove(string property)
        {
            if (_errDictionary.ContainsKey(property))
            {
                _errDictionary.Remove(property);
            }
        }

        /// <summary>
        /// Returns the error message (or null) for a given property(field).
        /// </summary>
        public string GetPropertyError(string property)
        {
            string errorMessage;

            bool success = _errDictionary.TryGetValue(property, out errorMessage);

            if (!success)
                return null;

            return errorMessage;
        }

        #endregion
    }
}
