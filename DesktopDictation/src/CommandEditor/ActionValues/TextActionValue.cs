/*
 * Holds the text of a text-insertion action and exposes it both as plain text and as RTF. It
 * raises PropertyChanged so bound editors refresh and can track whether the action is valid.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DesktopDictation.CommandEditor.Interfaces;
using System.Windows;
using DesktopDictation.CommandEditor.Views;
using System;
using DesktopDictation.CommandEditor.Models;

using DesktopDictation.Extensions;

namespace DesktopDictation.CommandEditor.ActionValues
{
    public class TextActionValue : IFDAction, INotifyPropertyChanged
    {
        string _rtfText;

        public string RTFText
        {
            get 
            {

                // The RTF is produced on each read from the current plain text by the ToRTF
                // extension, so it always follows Text.
                return _text.ToRTF();
            }
            set { _rtfText = value; }
        }


        string _text = String.Empty;


        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value; 
                OnPropertyChanged("Text");

                // A null value leaves AmIValid as it was. Any non-empty text, even one character,
                // makes the action valid, and an empty string makes it invalid.
                if (_text != null)
                    AmIValid = _text.Length > 0;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        bool _amIValid;
        public bool AmIValid
        {
            get { return _amIValid; }
            set { _amIValid = value; OnPropertyChanged("AmIValid"); }
        }

    }
}
