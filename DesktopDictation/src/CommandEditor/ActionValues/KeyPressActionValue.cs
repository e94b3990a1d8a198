/*
 * Holds the list of keys a key-press action will simulate, together with a comma-separated text of
 * those keys, and raises PropertyChanged for SimKeys and AmIValid whenever the list changes.
 * AddKey extends the text in place, while Clear, RemoveKey and RemoveLastKey rebuild it from the
 * whole list through KeysChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DesktopDictation.CommandEditor.Interfaces;
using DesktopDictation.CommandEditor.Models;

namespace DesktopDictation.CommandEditor.ActionValues
{
    public class KeyPressActionValue : INotifyPropertyChanged, IFDAction
    {
        #region private variables
        /// <summary>
        /// Keys are kept in the order added and may repeat; the list returned by VKeys is this same
        /// instance, so editing it directly leaves SimKeys and AmIValid as they were.
        /// </summary>
        private List<VirtualKey> vkeys = new List<VirtualKey>();
        private string _simKeys;
        #endregion

        public List<VirtualKey> VKeys
        {
	        get 
	        {
                return vkeys;
	        }
        }

        /// <summary>
        /// This clears the current keys and the text of the keys to simulate.
        /// </summary>
        public void Clear()
        {
            vkeys.Clear();
            KeysChanged();
        }

        public void AddKey(VirtualKey keyToAdd)
        {
            // The separator goes only before the second and later keys, so adding A then B gives
            // "A, B".
            if (vkeys.Count == 0)
            {
                _simKeys += keyToAdd;
                OnPropertyChanged("SimKeys");
            }
            else
            {
                _simKeys += ", " + keyToAdd;
                OnPropertyChanged("SimKeys");
            }
            vkeys.Add(keyToAdd);
            // Validity is set after the key is appended, so it follows the updated text.
            this.AmIValid = SimKeys.Length > 0;
        }

        public void RemoveKey(VirtualKey keyToRemove)
        {
            // List.Remove drops only the first matching key when the same key was added more than
            // once.
            vkeys.Remove(keyToRemove);
            KeysChanged();
        }

        public void RemoveLastKey()
        {
            if (vkeys.Count > 0)
            {
                vkeys.RemoveAt(vkeys.Count - 1);
                KeysChanged();
            }
        }

        private void KeysChanged()
        {
            // Rebuilding from the list keeps the text in step with it; an empty list gives an
            // empty string, not null.
            _simKeys = string.Join(", ", vkeys);
            OnPropertyChanged("SimKeys");
            this.AmIValid = vkeys.Count > 0;
        }

        public string SimKeys
        {
            get { return _simKeys; }
        }
        #region property changed methods
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #endregion

        #region IFDAction Members
        private bool _amIValid;
        public bool AmIValid
        {
            get 
            { 
                return _amIValid; 
            }
            set
            {
                _amIValid = value;
                OnPropertyChanged("AmIValid");
            }
        }
        #endregion
    }
}
