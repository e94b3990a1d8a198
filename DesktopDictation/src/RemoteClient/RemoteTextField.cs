/*
 * Adapts IApplicationTextField to a remote implementation: nearly every member forwards unchanged
 * to the protected service field. A derived class must assign that field before use; the VCC
 * subclass does so in Open from a proxy host. RemoteApplicationControl.setApplication calls Create
 * and then openActiveApp, which opens the new field, so this order must hold before any forwarding
 * member is called. A few members are answered locally with constants. The two spacing counts are
 * cached from SetProperty while still being forwarded.
 */
using System;
using System.Linq;
using DesktopDictation.DictationTarget;
using System.Drawing;

namespace DesktopDictation.RemoteClient
{
    /// <summary>
    /// Remote stub for a non-(Native Win 32) app, called to handle IApplicationTextField calls from core engine.  
    ///  Callee must handle the following client events: IsSupportedApp
    ///  
    /// SINCE THIS IS A REMOTE CLIENT WRAPPER AROUND THE ACTUAL MObject, THERE IS NO NEED FOR THE ACTUAL INSTANCE
    /// OF THIS OBJECT TO DEFINE THE SET OF FUNCTIONS BELOW.  RATHER, THEY SHOULD BE CALLED DIRECTLY.
    /// </summary>
    public abstract class RemoteTextField : IApplicationTextField
    {
        /// <summary>
        /// Property name SetProperty watches to update NumSpacesAfterSentence; the == comparison is
        /// ordinal and case-sensitive, so the name must match exactly.
        /// </summary>
        const String SpacesAfterSentenceEndPropName = "DD.SpacesAfterSentenceEnd";
        /// <summary>
        /// Property name SetProperty watches to update NumNewLinesAfterParagraph, matched the same
        /// exact way.
        /// </summary>
        const String EnterKeyPressesPerNewParagraphPropName = "DD.EnterKeyPressesPerNewParagraph";

        private IntPtr appId = IntPtr.Zero;

        /// <summary>
        /// Proxy that every forwarding member calls through; it must be assigned, as
        /// VCC.RemoteTextField.Open does, before any such member is used.
        /// </summary>
        protected IApplicationTextField service;

        //
        // this is the wrapper that actually calls the "service interface" function to determine
        // which implementation to use and to create the implementing object
        //
        public static RemoteTextField Create()
        {
            // Returns the VCC subclass with service still unset; the caller must open it with a
            // proxy host before use.
            return new VCC.RemoteTextField();
        }

        /// <summary>
        /// Subclass shutdown hook; the VCC subclass's version is empty.
        /// </summary>
        public abstract void Close();

        #region IApplicationTextField
        //
        // these are the functions actually supported by the remote service interface, so these need to be
        // implemented correctly for the remote case
        //
        public IntPtr Id
        {
            // Read from the remote side on each access rather than cached here.
            get { return service.Id; }
        }

        public String Title
        {
            get { return service.Title; }
        }

        public Boolean IsFocused
        {
            get { return service.IsFocused; }
        }

        // not sure what to do about this one...the remote entity doesn't know if it's handling
        // a remote request or not
        public Boolean IsRemoteApp
        {
            // Reports a remote app whatever the remote side holds; the setter discards its value,
            // so this cannot be switched off.
            get { return true; /* remote calls are always from a remote app */  }
            set { }
        }

        public bool IsAutoCapitalizationEnabled
        {
            // Read and written straight through to the remote field; nothing is stored locally.
            get { return service.IsAutoCapitalizationEnabled; }
            set { service.IsAutoCapitalizationEnabled = value; }
        }

        public bool IsAutoSpacingEnabled
        {
            get { return service.IsAutoSpacingEnabled; }
            set { service.IsAutoSpacingEnabled = value; }
        }

        public Boolean IsSupportedApp
        {
            get { return service.IsSupportedApp; }
        }

        public Boolean IsScreenScrapingEnabled
        {
            get { return service.IsScreenScrapingEnabled; }
        }

        public bool IsRtfSupported
        {
            get { return service.IsRtfSupported; }
        }

        public bool IsTargetWindowSupported
        {
            // Never supported here, whatever the remote side could offer.
            get { return false; }
        }

        /// <summary>
        /// See interface
        /// </summary>
        public Boolean IgnoreUnchangedFocus
        {
            // Always false, and the setter ignores assignments.
            get { return false; }
            set { }
        }

        public string VirtualLeftContext
        {
            // Both virtual contexts live on the remote side; every get and set goes through
            // service.
            get { return service.VirtualLeftContext; }
            set { service.VirtualLeftContext = value; }
        }

        public string VirtualRightContext
        {
            get { return service.VirtualRightContext; }
            set { service.VirtualRightContext = value; }
        }

        // the following 2 properties get set locally and passed through to the remote
        // side via the same method (SetProperty) as a PropertyChanged notification

        private int _numSpacesAfterSentence = 1;
        /// <summary>
        /// Cached locally and changed only by SetProperty; starts at 1 and keeps its last good
        /// value.
        /// </summary>
        public int NumSpacesAfterSentence
        {            
            get { return _numSpacesAfterSentence; }
        }

        /// <summary>
        /// Cached the same way as NumSpacesAfterSentence, starting at 1.
        /// </summary>
        private int _numNewLinesAfterParagraph = 1;
        public int NumNewLinesAfterParagraph 
        {           
            get { return _numNewLinesAfterParagraph; }
        }

        public bool IsActive()
        {
            // Remote fields always report themselves active.
            return true;
        }

        /// <summary>
        /// Updates a local count when one of the two watched names arrives, then forwards every
        /// property. For example, DD.SpacesAfterSentenceEnd = "2" sets NumSpacesAfterSentence to 2
        /// and is forwarded, while "two" fails parsing, leaves the count unchanged, and is still
        /// forwarded as the raw string.
        /// </summary>
        public void SetProperty(String name, String value)
        {
            if (name == SpacesAfterSentenceEndPropName)
            {
                int num;
                // TryParse accepts zero and negative numbers, so "-1" is stored as -1; only
                // non-numeric or out-of-Int32-range text leaves the old count.
                if (Int32.TryParse(value, out num))
                    _numSpacesAfterSentence = num;
            }
            else if (name == EnterKeyPressesPerNewParagraphPropName)
            {
                int num;
                if (Int32.TryParse(value, out num))
                    _numNewLinesAfterParagraph = num;
            }

            // Runs for every name, after any local update, so the remote side sees each change
            // even when it was cached here.
            service.SetProperty(name, value);
        }

        public String InsertText(String leftContext, String adjustedLeftContext, String text, String adjustedText, String rightContext, String adjustedRightContext)
        {
            // Original and adjusted forms of the left context, text and right context all pass
            // through untouched, and the remote side's returned string comes back as is.
            return service.InsertText(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext);
        }

        public InsertTextResult InsertText2(String leftContext, String adjustedLeftContext, String text, String adjustedText, String rightContext, String adjustedRightContext, Int32 leftWordCount, Int32 rightWordCount)
        {
            // Same pass-through as InsertText, adding the two word counts and returning the remote
            // InsertTextResult.
            return service.InsertText2(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext,
                leftWordCount, rightWordCount);
        }

        public String InsertRtfText(String text)
        {
            // Forwarded without checking IsRtfSupported first; that check is up to the caller.
            return service.InsertRtfText(text);
        }

        public String InsertCompressedRtfText(String compressedText)
        {
            // Compressed form is passed as given; no decompression happens on this side.
            return service.InsertCompressedRtfText(compressedText);
        }

        public String GetAllText()
        {
            return service.GetAllText();
        }

        public String GetSelectableText()
        {
            return service.GetSelectableText();
        }

        public Boolean HasSelectionChanged()
        {
            return service.HasSelectionChanged();
        }

        public String GetLeftContext(Int32 wordCount)
        {
            // wordCount is passed on with no local range check, so zero or negative counts are
            // left to the remote side.
            return service.GetLeftContext(wordCount);
        }

        public String GetRightContext(Int32 wordCount)
        {
            return service.GetRightContext(wordCount);
        }
        public Context GetContext(Int32 leftWordCount, Int32 rightWordCount)
        {
            // Gets both sides in one remote call instead of calling GetLeftContext and
            // GetRightContext separately.
            return service.GetContext(leftWordCount, rightWordCount);
        }

        public String SelectText(String text)
        {
            // Selection commands return whatever string the remote side reports; no selection
            // state is kept here.
            return service.SelectText(text);
        }

        public String SelectNext()
        {
            return service.SelectNext();
        }

        public String SelectPrevious()
        {
            return service.SelectPrevious();
        }

        public String SelectNextWord(Int32 wordCount)
        {
            // Word counts are forwarded unchanged, as for the context calls.
            return service.SelectNextWord(wordCount);
        }

        public String SelectPreviousWord(Int32 wordCount)
        {
            return service.SelectPreviousWord(wordCount);
        }

        public String SelectCurrentSentence()
        {
            return service.SelectCurrentSentence();
        }

        public String SelectNextSentence()
        {
            return service.SelectNextSentence();
        }

        public String SelectPreviousSentence()
        {
            return service.SelectPreviousSentence();
        }

        public String SelectCurrentParagraph()
        {
            return service.SelectCurrentParagraph();
        }

        public String SelectNextParagraph()
        {
            return service.SelectNextParagraph();
        }

        public String SelectPreviousParagraph()
        {
            return service.SelectPreviousParagraph();
        }

        public void SelectAll()
        {
            // Commands with no result are forwarded with no local effect, so the selection is
            // tracked only remotely.
            service.SelectAll();
        }


        public void UnselectText()
        {
            service.UnselectText();
        }

        public String GetSelectedText()
        {
            return service.GetSelectedText();
        }

        public String GetSelectedRtfText()
        {
            return service.GetSelectedRtfText();
        }

        public String GetSelectedCompressedRtfText()
        {
            return service.GetSelectedCompressedRtfText();
        }

        public void InsertCorrection(String leftContext, String adjustedLeftContext, String text, String adjustedText, String rightContext, String adjustedRightContext)
        {
            // Nothing local records a pending correction; CancelCorrection relies on the remote
            // side's own state.
            service.InsertCorrection(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext);
        }

        public void CancelCorrection()
        {
            service.CancelCorrection();
        }

        public void TransferText(String text)
        {
            service.TransferText(text);
        }

        public Rectangle GetClientCaretRectangle()
        {
            // The rectangle comes back from the remote side unchanged.
            return service.GetClientCaretRectangle();
        }

#region more recent additions
        /// <summary>
        /// Each command in this region maps one to one onto the same service member, with no local
        /// checks or state.
        /// </summary>
        public void InsertBefore(String text)
        {
            service.InsertBefore(text);
        }

        public void InsertAfter(String text)
        {
            service.InsertAfter(text);
        }

        public void MoveToBeginningOfSentence()
        {
            service.MoveToBeginningOfSentence();
        }

        public void MoveToEndOfSentence()
        {
            service.MoveToEndOfSentence();
        }

        public void MoveToBeginningOfParagraph()
        {
            service.MoveToBeginningOfParagraph();
        }

        public void MoveToEndOfParagraph()
        {
            service.MoveToEndOfParagraph();
        }

        public void MoveToBeginningOfDocument()
        {
            service.MoveToBeginningOfDocument();
        }

        public void MoveToEndOfDocument()
        {
            service.MoveToEndOfDocument();
        }

        /// <summary>
        /// Case changes applied to the given text, as opposed to the *Selection variants that act
        /// on the current selection.
        /// </summary>
        public void Uppercase(String text)
        {
            service.Uppercase(text);
        }

        public void Lowercase(String text)
        {
            service.Lowercase(text);
        }

        public void Propercase(String text)
        {
            service.Propercase(text);
        }

        public void UppercaseSelection()
        {
            service.UppercaseSelection();
        }

        public void LowercaseSelection()
        {
            service.LowercaseSelection();
        }

        public void PropercaseSelection()
        {
             service.PropercaseSelection();
       }
        
        /// <summary>
        /// Formatting toggles come in pairs: one acts on the selection, the other on given text.
        /// </summary>
        public void ToggleBoldOnSelection()
        {
            service.ToggleBoldOnSelection();
        }

        public void ToggleBold(string text)
        {
            service.ToggleBold(text);
        }

        public void ToggleItalicOnSelection()
        {
            service.ToggleItalicOnSelection();
        }

        public void ToggleItalic(string text)
        {
            service.ToggleItalic(text);
        }

        public void ToggleUnderlineOnSelection()
        {
            service.ToggleUnderlineOnSelection();
        }

        public void ToggleUnderline(string text)
        {
            service.ToggleUnderline(text);
        }

        public void CopySelection()
        {
            // Clipboard commands run entirely through service; this class does not touch a
            // clipboard itself.
            service.CopySelection();
        }

        public void CutSelection()
        {
            service.CutSelection();
        }

        public void DeleteSelection()
        {
            service.DeleteSelection();
        }

        public void PasteSelection()
        {
            service.PasteSelection();
        }

        public void DeleteNextWord(int wordCount)
        {
            // Word counts are forwarded as given, with no local validation.
            service.DeleteNextWord(wordCount);
        }

        public void DeletePreviousWord(int wordCount)
        {
            service.DeletePreviousWord(wordCount);
        }

        public void DeleteCurrentSentence()
        {
            service.DeleteCurrentSentence();
        }

        public void DeleteNextSentence()
        {
            service.DeleteNextSentence();
        }

        public void DeletePreviousSentence()
        {
            service.DeletePreviousSentence();
        }

        public void DeleteCurrentParagraph()
        {
            service.DeleteCurrentParagraph();
        }

        public void DeleteNextParagraph()
        {
            service.DeleteNextParagraph();
        }

        public void DeletePreviousParagraph()
        {
            service.DeletePreviousParagraph();
        }

        public void ScrollUp()
        {
            service.ScrollUp();
        }

        public void ScrollDown()
        {
            service.ScrollDown();
        }

        public void ScrollCaret()
        {
            service.ScrollCaret();
        }

        public void SendKeys(String keys)
        {
            // The key string is forwarded untouched; its syntax is whatever the remote side
            // accepts.
            service.SendKeys(keys);
        }

        public void Undo()
        {
            service.Undo();
        }
#endregion

        /// <summary>
        /// Does nothing: it neither calls Close nor clears service, so service stays assigned after
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
