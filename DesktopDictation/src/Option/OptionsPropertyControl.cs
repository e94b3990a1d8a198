/*
 * A PropertyGrid shows a type descriptor built by reflection: each concrete class in this
 * namespace that implements ITypedProperty and has a public parameterless constructor becomes a
 * row, with one row per option Name. A row's drop-down comes from a ComboBoxPropertyHelper in the
 * same namespace that serves that name, or from a ChoicesConverter otherwise. Reading a row goes
 * through GetOption and writing goes through SetOption, so the row descriptors keep no values
 * themselves. setRecognizer must be given settings before the grid shows anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DesktopDictation.Controls.OptionsDialog;
using DorriNia;

namespace DesktopDictation.Option
{
    /// <summary>
    /// The options window: each formatting option of the speaker in a grid, with its choices in a
    /// drop-down; a change is saved in the speaker's settings and applied to the recognizer.
    /// </summary>
    public class OptionsPropertyControl : UserControl
    {
        private readonly PropertyGrid grid_ = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, PropertySort = PropertySort.Alphabetical };
        private AsyncRecognizer recognizer_;
        private UserManager userManager_;
        private UserSettings userSettings_;

        public OptionsPropertyControl()
        {
            Size = new Size(380, 420);
            Controls.Add(grid_);
        }

        /// <summary>
        /// The options as the grid shows them: one property per option, by the option's name.
        /// </summary>
        public object Options
        {
            get { return grid_.SelectedObject; }
        }

        public void setRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings)
        {
            recognizer_ = recognizer;
            userManager_ = userManager;
            userSettings_ = userSettings;
            // Each call builds a new SpeakerOptions, so the option classes are found again by
            // reflection every time. Null settings empty the grid, so no row can reach SetOption,
            // which needs userSettings_.
            grid_.SelectedObject = userSettings == null ? null : new SpeakerOptions(this);
        }

        private string GetOption(ITypedProperty option)
        {
            // The speaker's stored setting wins, and the option's own current Value, as text, is
            // used only when the settings lack that name.
            return userSettings_ != null && userSettings_.hasProperty(option.Name) ? userSettings_.getProperty(option.Name) : option.GetValue();
        }

        private void SetOption(ITypedProperty option, string value)
        {
            Logging.writeLine("OptionsPropertyControl: " + option.Name + " = " + value);
            // The order matters: the setting is stored first, so both the asynchronous save and
            // applyEffectiveSettings receive the settings object that already holds the new value.
            userSettings_.setProperty(option.Name, value);
            userManager_.asyncSaveSettings(userSettings_);
            if (recognizer_ != null)
            {
                recognizer_.applyEffectiveSettings(userSettings_, userManager_);
            }
        }

        private class SpeakerOptions : CustomTypeDescriptor
        {
            private readonly PropertyDescriptorCollection properties_;

            public SpeakerOptions(OptionsPropertyControl control)
            {
                // The namespace test is exact, so types in nested namespaces are left out.
                // Abstract bases such as OptionStringProperty are also left out. The nested
                // ChoicesConverter and OptionDescriptor drop out because they have no
                // parameterless constructor, which Activator.CreateInstance below needs.
                Type[] types = LoadableTypes()
                    .Where(type => type.Namespace == typeof(OptionsPropertyControl).Namespace && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                    .ToArray();
                // Helpers are keyed by the name of the option they serve. When two helpers serve
                // one name, the first in the assembly's type order is kept.
                Dictionary<string, ComboBoxPropertyHelper> helpers = types.Where(type => typeof(ComboBoxPropertyHelper).IsAssignableFrom(type))
                    .Select(type => (ComboBoxPropertyHelper)Activator.CreateInstance(type))
                    .GroupBy(helper => helper.getTypedProperty().Name)
                    .ToDictionary(group => group.Key, group => group.First());
                // Several option classes can keep one setting (the measurement ones); it is one row.
                properties_ = new PropertyDescriptorCollection(types.Where(type => typeof(ITypedProperty).IsAssignableFrom(type))
                    .Select(type => (ITypedProperty)Activator.CreateInstance(type))
                    .GroupBy(option => option.Name).Select(group => group.First())
                    .Select(option => (PropertyDescriptor)new OptionDescriptor(control, option, helpers.ContainsKey(option.Name) ? helpers[option.Name] : new ChoicesConverter(option)))
                    .ToArray());
            }

            /// <summary>
            /// When some types cannot load, ReflectionTypeLoadException.Types has null where they
            /// would be. Dropping those nulls keeps the options that did load, so the grid still
            /// shows them.
            /// </summary>
            private static Type[] LoadableTypes()
            {
                try
                {
                    return typeof(OptionsPropertyControl).Assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException ex)
                {
                    return ex.Types.Where(type => type != null).ToArray();
                }
            }

            /// <summary>
            /// Both overloads return the same collection and ignore any attribute filter the grid
            /// passes, so every option is always listed.
            /// </summary>
            public override PropertyDescriptorCollection GetProperties()
            {
                return properties_;
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return properties_;
            }
        }

        /// <summary>
        /// The drop-down of an option without a helper of its own: its choices, if it has any.
        /// </summary>
        private class ChoicesConverter : ComboBoxPropertyHelper
        {
            private readonly ITypedProperty option_;

            public ChoicesConverter(ITypedProperty option)
            {
                option_ = option;
            }

            public override ITypedProperty getTypedProperty()
            {
                return option_;
            }

            /// <summary>
            /// The drop-down is offered only when the option has at least one choice. An option
            /// whose Choices stay empty, as the bases leave them, is edited as free text.
            /// </summary>
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return option_.GetChoices().Cast<object>().Any();
            }
        }

        private class OptionDescriptor : PropertyDescriptor
        {
            private readonly OptionsPropertyControl control_;
            private readonly ITypedProperty option_;
            private readonly TypeConverter converter_;

            public OptionDescriptor(OptionsPropertyControl control, ITypedProperty option, TypeConverter converter)
                : base(option.Name, null)
            {
                control_ = control;
                option_ = option;
                converter_ = converter;
            }

            public override TypeConverter Converter { get { return converter_; } }
            public override Type ComponentType { get { return typeof(SpeakerOptions); } }
            public override bool IsReadOnly { get { return false; } }
            /// <summary>
            /// Every row is a string whatever the option's typed Value, matching what GetOption
            /// returns and what SetOption stores.
            /// </summary>
            public override Type PropertyType { get { return typeof(string); } }
            /// <summary>
            /// With no reset and nothing to serialize, the grid offers no reset and marks no value
            /// as changed from a default.
            /// </summary>
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }

            /// <summary>
            /// The component argument is ignored: every value comes from the control, which reads
            /// the speaker's settings.
            /// </summary>
            public override object GetValue(object component)
            {
                return control_.GetOption(option_);
            }

            public override void SetValue(object component, object value)
            {
                // The edited value goes straight to SetOption, which stores it, saves it and
                // applies it.
                control_.SetOption(option_, (string)value);
            }
        }
    }
}
