/*
 * Finds the property descriptors that describe the items of a data source or of a collection type,
 * which is what data-binding code uses to build columns. The object overload first asks the
 * source, or the list behind an IListSource, for ITypedList descriptors. Otherwise it reads the
 * browsable properties of the first element, then falls back to the Type overload. The Type
 * overload handles ITypedList types, array element types and a typed Item indexer.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections;

/// <summary>
/// Ensemble des méthodes statiques communes
/// </summary>
namespace Norvatro.Data
{
    /// <summary>
    /// Aide aux données
    /// </summary>
    public class DataUtils
    {
        static PropertyDescriptorCollection GetInstanceProperties(Type type, bool isCollection)
        {
            // The Browsable(true) filter also keeps properties that carry no BrowsableAttribute,
            // because TypeDescriptor compares a missing attribute against its default, which is
            // true.
            PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(type, new Attribute[]
			{
				new BrowsableAttribute(true)
			});

            return propertyDescriptorCollection;
        }

        /// <summary>
        /// Obtient les propriétés d'un objet
        /// </summary>
        public static PropertyDescriptorCollection GetItemProperties(Type type)
		{
			if (type == null)
			{
				return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
			}
			if (typeof(ITypedList).IsAssignableFrom(type))
			{
				return DataUtils.GetInstanceProperties(type, true);
			}
			if (typeof(Array).IsAssignableFrom(type))
			{
				return DataUtils.GetInstanceProperties(type.GetElementType(), false);
			}
			PropertyInfo[] array = type.GetProperties();
			for (int i = 0; i < array.Length; i++)
			{
				// The first public property named Item whose type is not object supplies the
				// element type. For example, List<Customer> exposes Item of type Customer, so
				// Customer's properties are returned, while ArrayList's object-typed Item is
				// skipped and the result is empty.
				if ("Item".Equals(array[i].Name) && array[i].PropertyType != typeof(object))
				{
					return DataUtils.GetInstanceProperties(array[i].PropertyType, false);
				}
			}
			return PropertyDescriptorCollection.Empty;
		}

        /// <summary>
        /// Obtient les propriétés d'un objet de données
        /// </summary>
        public static PropertyDescriptorCollection GetItemProperties(object dataSource)
        {
            if (dataSource == null)
            {
                return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
            }
            IList list = dataSource as IList;
            // A source that is not itself an IList can still supply one through IListSource, as a
            // DataTable does.
            if (list == null && dataSource is IListSource)
            {
                list = ((IListSource)dataSource).GetList();
            }
            if (dataSource is ITypedList)
            {
                return ((ITypedList)dataSource).GetItemProperties(null);
            }
            if (list is ITypedList)
            {
                return ((ITypedList)list).GetItemProperties(null);
            }
            if (list != null)
            {
                PropertyDescriptorCollection propertyDescriptorCollection = PropertyDescriptorCollection.Empty;
                if (list.Count > 0)
                {
                    // Only the first element is inspected, so the result reflects that element's
                    // runtime type.
                    propertyDescriptorCollection = TypeDescriptor.GetProperties(list[0], new Attribute[]
					{
						new BrowsableAttribute(true)
					});
                }
                // An empty list, or a first element with no browsable properties, falls back to
                // the list's type and then to the source's own type.
                if (propertyDescriptorCollection.Count == 0)
                {
                    propertyDescriptorCollection = DataUtils.GetItemProperties(list.GetType());
                }
                if (propertyDescriptorCollection.Count > 0)
                {
                    return propertyDescriptorCollection;
                }
            }
            return DataUtils.GetItemProperties(dataSource.GetType());
        }
    }
}
