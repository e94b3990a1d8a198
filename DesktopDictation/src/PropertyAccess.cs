using System;
using System.Collections.Generic;
using System.Collections;

namespace DesktopDictation {
    /// <summary>
    /// Each subclass of TypedProperty provides acccess to an underlying object property by returning string values.
    ///
    /// Conversions between string and typed values are provided within these classes. It gets messy because strings 
    /// are everywhere, and are not very type safe for setting the correct object properties.
    /// </summary>
    public abstract class TypedProperty<T> : ITypedProperty where T : IComparable<T> {
        public string Name { get; protected set; }
        public T Value { get; set; }

        /// <summary>
        /// Values and Choices are parallel arrays: the same index maps a stored value to the choice
        /// shown for it, so both must have equal length and matching order.
        /// </summary>
        public T[] Values { get; protected set; }
        public T[] Choices { get; protected set; }

        // Sets the value to an indexed element of the (full) values array.
        public void SetValueIndex(int index) {
            // Throws IndexOutOfRangeException if index is outside Values or Values is null; there
            // is no range check here.
            Value = Values[index];
        }

        // Sets the value to a choice
        public void SetValueChoice(T choice) {
            // A choice not in Choices gives -1, which SetValueIndex then rejects with an
            // out-of-range exception.
            int index = GetChoiceIndex(choice);
            SetValueIndex(index);
        }

        // Returns the value as a choice, or default(T)
        public T GetValueChoice() {
            int index = GetValueIndex();
            // When Value is not in Values, this returns default(T), which is null for reference
            // types and zero for numbers.
            return index > -1 ? Choices[index] : default(T);
        }

        public int GetChoiceIndex(T choice) {
            // Matching uses CompareTo, so the first element that compares equal wins; duplicate
            // choices make later ones unreachable.
            return Array.FindIndex(Choices, item => item.CompareTo(choice) == 0);
        }

        public int GetValueIndex() {
            // Every element's CompareTo is called with Value, so a null element in Values throws
            // even when Value is set.
            return Array.FindIndex(Values, item => item.CompareTo(Value) == 0);
        }

        // Returns choices.ToString as strings
        public IEnumerable GetChoices() {
            foreach (var value in Choices)
                yield return value.ToString();
        }

        public abstract string GetValue();

        public abstract void SetValue(string value);
    }

    public interface ITypedProperty {
        string Name { get; }
        string GetValue();
        void SetValue(string value);

        void SetValueIndex(int index);
        int GetValueIndex();

        IEnumerable GetChoices();
    }
}
