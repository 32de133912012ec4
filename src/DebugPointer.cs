using System;
using System.Linq.Expressions;
using System.Reflection;

/// <summary>
/// Live reference to a field or property of an object, named by a lambda such as x => x.Speed;
/// Value reads and writes the member on that object.
/// </summary>
public class DebugPointer
{
    private object Owner;
    private MemberInfo Member;

    public string ValueName
    {
        get { return Member.Name; }
    }

    public Type ValueType { get; private set; }

    /// <summary>
    /// False once the owner is gone (a destroyed Unity object compares equal to null).
    /// </summary>
    public bool IsAlive
    {
        get
        {
            UnityEngine.Object unityOwner = Owner as UnityEngine.Object;
            return ReferenceEquals(unityOwner, null) ? Owner != null : unityOwner != null;
        }
    }

    public object Value
    {
        get
        {
            FieldInfo fieldInfo = Member as FieldInfo;
            return fieldInfo != null ? fieldInfo.GetValue(Owner) : ((PropertyInfo)Member).GetValue(Owner, null);
        }
        set
        {
            FieldInfo fieldInfo = Member as FieldInfo;
            if (fieldInfo != null)
            {
                fieldInfo.SetValue(Owner, value);
            }
            else
            {
                ((PropertyInfo)Member).SetValue(Owner, value, null);
            }
        }
    }

    public void InitValue<TParent, TType>(object parentInstance, Expression<Func<TParent, TType>> propertyExpression)
    {
        Owner = parentInstance;
        Member = ((MemberExpression)propertyExpression.Body).Member;
        ValueType = typeof(TType);
    }
}
