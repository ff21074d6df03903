/*
 * A typed list of SoapEntity objects kept in CollectionBase's InnerList, read and written by
 * position or by Ref string. Lookups by Ref scan from the start, so if two entries share a Ref,
 * the first one is used.
 */
using System;
using System.Collections;

namespace IxreRex
{

    #region Entity collections
    /// <summary>
    /// Represents a collection entites that are used by SOAP.
    /// </summary>
    public class EntityCollection : CollectionBase
    {
        public void AddRange(EntityCollection items)
        {
            // The foreach casts every element to SoapEntity, so a stored object of another type
            // throws here.
            foreach (SoapEntity item in items)
            {
                InnerList.Add(item);
            }
        }

        public SoapEntity this[int index]
        {
            get { return ((SoapEntity)InnerList[index]); }
            set { InnerList[index] = value; }
        }

        public SoapEntity this[string itemReference]
        {
            get
            {
                // Returns null when no entry's Ref matches.
                SoapEntity result = null;
                foreach (SoapEntity item in InnerList)
                {
                    if (item.Ref == itemReference)
                    {
                        result = item;
                        break;
                    }
                }
                return result;
            }
            set
            {
                SoapEntity val = value;
                int found = -1;
                for (int i = 0; i < InnerList.Count; i++)
                {
                    if (((SoapEntity)InnerList[i]).Ref == itemReference)
                    {
                        found = i;
                        break;
                    }
                }
                // The setter replaces only an existing match and never appends. An unknown
                // reference throws, so new entries must go through Add.
                if (found < 0)
                {
                    throw new Exception("No such reference");
                }
                InnerList[found] = val;
            }
        }

        public int Add(SoapEntity newItem)
        {
            // Returns the new item's index, for example 0 for the first item added.
            return InnerList.Add(newItem);
        }

        public bool Contains(string itemReference)
        {
            bool result = false;
            foreach (SoapEntity item in InnerList)
            {
                if (item.Ref == itemReference)
                {
                    result = true;
                    break;
                }
            }
            return result;    
        }
    }    
    #endregion
}
