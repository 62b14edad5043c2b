/*
 * Holds a value and raises OnValueChanged with the old and new value only when a set changes it,
 * comparing through EqualityComparer's default.
 */
using System;
using System.Collections.Generic;

public class ValueEvent<T> where T : IEquatable<T>
{
    T value;
    public T Value
    {
        get
        {
            return value;
        }
        set
        {
            T oldValue = this.value;
            this.value = value;
            // Value is already updated when handlers run; 3 to 3 raises nothing.
            if (OnValueChanged != null && !EqualityComparer<T>.Default.Equals(oldValue, value))
                OnValueChanged(oldValue, value);
        }
    }

    public event Action<T, T> OnValueChanged;
}
