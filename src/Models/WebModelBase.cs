/*
 * Fills a model's public instance properties from a Hashtable by reflection, matching each key to
 * a property name while ignoring case; keys with no matching property are skipped. A nested
 * Hashtable becomes a new instance of the property's type, loaded recursively. An ArrayList
 * becomes a generic list of the property's element type, whose elements are strings, nested models
 * or converted numbers. Scalar values are adapted to the property type: long to int or long, uint
 * to int, and double through Convert.ChangeType. createList supplies the list instance for an
 * element type known only at runtime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System;

namespace Models
{
    // WebModel基底クラス

    // WebAPIモデルはこのクラスを継承
    public class WebModelBase
    {
        // Hashtableのデータからモデルを設定する
        public virtual void LoadData(Hashtable data)
        {
            foreach (DictionaryEntry entry in data)
            {

                string PropertyName = entry.Key.ToString();

                // 変数にセット
                PropertyInfo Property = this.GetType().GetProperty(PropertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

                if (Property != null)
                {
                    // The property type is created with its parameterless constructor and cast to
                    // WebModelBase, so nested objects must map to WebModelBase subclasses; the
                    // child loads itself fully before being assigned.
                    if (entry.Value is Hashtable)
                    {
                        Type type = Property.PropertyType;
                        WebModelBase model = (WebModelBase)System.Activator.CreateInstance(type);
                        model.LoadData((Hashtable)entry.Value);
                        Property.SetValue(this, model, null);
                    }
                    else if (entry.Value is ArrayList)
                    {
                        ArrayList list = (ArrayList)entry.Value;
                        
                        Type objectType = Property.PropertyType;
                        // The element type is the first generic argument, so
                        // List<StageFinishCollectionModel> gives StageFinishCollectionModel; the
                        // property must be a generic type.
                        Type listType = objectType.GetGenericArguments()[0];
                        System.Collections.IList objectList = createList(listType);
                        foreach (object obj in list)
                        {
                            // リストに要素追加
                            if (obj is string)
                            {
                                objectList.Add(System.Convert.ToString(obj));
                            }
                            else if (listType.IsClass)
                            {
                                WebModelBase newModel = (WebModelBase)System.Activator.CreateInstance(listType);
                                newModel.LoadData((Hashtable)obj);

                                objectList.Add(newModel);
                            }
                            else if (obj is long)
                            {
                                objectList.Add(System.Convert.ToInt32(obj));
                            }
                            else if (obj is uint)
                            {
                                objectList.Add(System.Convert.ToInt32(obj));
                            }
                            else
                            {
                                objectList.Add(obj);
                            }
                        }

                        // The new list replaces any existing value; an empty ArrayList yields an
                        // empty list.
                        Property.SetValue(this, objectList, null);
                    }
                    else
                    {
                        if (entry.Value is long)
                        {
                            // Only long properties keep 64-bit values; any other property gets
                            // Convert.ToInt32, so 5 stays 5 but values beyond the int range throw.
                            if (Property.PropertyType == typeof(long))
                            {
                                Property.SetValue(this, System.Convert.ToInt64(entry.Value), null);
                            }
                            else
                            {
                                Property.SetValue(this, System.Convert.ToInt32(entry.Value), null);
                            }
                        }
                        else if (entry.Value is uint)
                        {
                            Property.SetValue(this, System.Convert.ToInt32(entry.Value), null);
                        }
                        else if (entry.Value is double)
                        {
                            // Fractions are converted to the property's type, such as float.
                            Property.SetValue(this, System.Convert.ChangeType(entry.Value, Property.PropertyType), null);
                        }
                        else
                        {
                            // Strings, booleans and other values are assigned as they are, so
                            // their type must match the property.
                            Property.SetValue(this, entry.Value, null);
                        }
                    }

                }
            }
        }
        

        /// <summary>
        /// Builds a List&lt;T&gt; for a T chosen at runtime, returned as non-generic IList so
        /// elements can be added as object.
        /// </summary>
        public System.Collections.IList createList(Type myType)
        {
            Type genericListType = typeof(System.Collections.Generic.List<>).MakeGenericType(myType);
            return (IList)Activator.CreateInstance(genericListType);
        }

    }
}
