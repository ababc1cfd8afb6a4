// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// The child elements of one name, each known by the value of its key attribute.
	/// </summary>
	public class ConfigurationElementCollectionBase<T> : IEnumerable<T> where T : ConfigurationElement
	{
		private readonly XElement parent;
		private readonly string elementName;
		private readonly string keyName;
		private readonly Func<XElement, T> create;

		// --------------------------------------------------------------------------

		internal ConfigurationElementCollectionBase(XElement parent, string elementName, string keyName, Func<XElement, T> create)
		{
			this.parent = parent;
			this.elementName = elementName;
			this.keyName = keyName;
			this.create = create;
		}

		/// <summary>
		/// The number of elements.
		/// </summary>
		public int Count
		{
			get { return parent.Elements(elementName).Count(); }
		}

		/// <summary>
		/// The element at the index.
		/// </summary>
		public T this[int index]
		{
			get { return this.ElementAt(index); }
		}

		/// <summary>
		/// The element with the key, null when there is none.
		/// </summary>
		public T this[string key]
		{
			get { return this.FirstOrDefault(element => string.Equals((string)element[keyName], key, StringComparison.OrdinalIgnoreCase)); }
		}

		/// <summary>
		/// Removes the element.
		/// </summary>
		public void Remove(T element)
		{
			element.Element.Remove();
		}

		internal T AddElement(string key)
		{
			if ( this[key] != null )
				throw new InvalidOperationException(string.Format("Cannot add duplicate collection entry of type '{0}' with {1} '{2}'", elementName, keyName, key));

			var element = new XElement(elementName, new XAttribute(keyName, key));
			parent.Add(element);
			return create(element);
		}

		/// <summary>
		/// Enumerates the elements.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			return parent.Elements(elementName).Select(create).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
