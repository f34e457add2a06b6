/*
 * Declares the field-type codes and the contract value controls implement: load and read a string
 * value, toggle read-only, take focus, and show error, changed or unchanged styling.
 */
using System;

namespace ConfigureVDC
{
    public enum FieldTypeEnum
    {
        INT = 0,
        STRING = 1,
        PASSWORD = 2,
        CHOICE = 3,
        POSITIVE = 4,
        MULTICHOICE = 5,
        MACRANGE = 6
    }

    interface IValueControl
    {
        event EventHandler ValueChanged;
        void Init(object initializationValue);
        void SetInitialValue(string initialValue);
        string GetValue();
        bool ReadOnly { get; set; }
        void SetFocus();
        void SetErrorStyle();
        void SetChangedStyle();
        void SetUnChangedStyle();
    }
}
