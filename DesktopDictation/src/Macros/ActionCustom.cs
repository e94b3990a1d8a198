/*
 * An Action with a settable menu name, a dictionary of extra named attributes, and an associated
 * ActionControl.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DesktopDictation.DictationTarget;
using Newtonsoft.Json;
using DesktopDictation.MacroEditor;

namespace DesktopDictation.Macros {
    public interface ActionCustom : Action {
        String GetMenuName();
        void SetMenuName(String menuName);

        Dictionary<String, Object> GetAddionalAttributes();

        ActionControl GetAssociatedGUI();

    }

   

}
