/*
 * Finds where to place a window next to the text caret of the foreground GUI thread, or centred on
 * the foreground window or its monitor. The caret rectangle comes from GetGUIThreadInfo, is
 * converted from the caret owner's client coordinates to the active window's client coordinates,
 * and then to screen coordinates; GetScreenCaretRectangle(out) chains those two steps.
 * GetWindowLocationNearRectangle tries window corners in priority order through doIFit, which
 * accepts a spot only if the whole window lies in one monitor's working area. On failure the
 * methods return false with empty or zeroed results.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DesktopDictation
{
    public class ScreenLocation
    {
        // Returned value has Location relative to the client area of the top level window that owns the caret.
        public static bool GetClientCaretRectangle(out Rectangle caretRec)
        {
            caretRec = Rectangle.Empty;

            User32.GUITHREADINFO guiInfo = new User32.GUITHREADINFO();
            // GetGUIThreadInfo expects cbSize set to the structure size before the call.
            guiInfo.cbSize = Marshal.SizeOf(guiInfo);
            // Thread id 0 asks Win32 for the foreground thread's GUI state.
            bool success = User32.GetGUIThreadInfo(0, out guiInfo);

            if (!success)
            {
                return false;
            }

            // No caret window means there is no caret to report.
            if (guiInfo.hwndCaret == IntPtr.Zero)
            {
                return false;
            }

            // RECT holds right/bottom edges, so they become width/height; for example left 10 and
            // right 12 give width 2.
            caretRec = new Rectangle(guiInfo.rcCaret.left, guiInfo.rcCaret.top, guiInfo.rcCaret.right - guiInfo.rcCaret.left, guiInfo.rcCaret.bottom - guiInfo.rcCaret.top);

            // Rectangle.IsEmpty is true only when X, Y, width and height are all zero; a height of
            // 1 or less is also rejected here.
            if (!caretRec.IsEmpty && caretRec.Height > 1)
            {
                // Make sure the rectangle is relative to the active
                // window. We get the rect in relation to the window
                // that owns it.
                Point pt = new Point(guiInfo.rcCaret.left, guiInfo.rcCaret.top);
                Point pt2 = new Point(guiInfo.rcCaret.right, guiInfo.rcCaret.bottom);

                // All four conversions must succeed, first from the caret window to the screen and
                // then to the active window's client area; if any one fails, the result falls
                // through to empty and false.
                if (User32.ClientToScreen(guiInfo.hwndCaret, ref pt) && User32.ClientToScreen(guiInfo.hwndCaret, ref pt2) && User32.ScreenToClient(guiInfo.hwndActive, ref pt) && User32.ScreenToClient(guiInfo.hwndActive, ref pt2))
                {
                    caretRec = new Rectangle(pt.X, pt.Y, pt2.X - pt.X, pt2.Y - pt.Y);
                    return true;
                }
            }

            // Reset so the caller never gets the unconverted coordinates from above.
            caretRec = Rectangle.Empty;
            return false;
        }
        // convert client rectangle to screen coords
        public static bool GetScreenCaretRectangle(Rectangle clientCaretRec, out Rectangle screenCaretRec)
        {
            screenCaretRec = Rectangle.Empty;

            // Rejects an all-zero rectangle or a height of exactly 1, matching most of the filter
            // in GetClientCaretRectangle.
            if (clientCaretRec.IsEmpty || clientCaretRec.Height == 1)
            {
                return false;
            }

            User32.GUITHREADINFO guiInfo = new User32.GUITHREADINFO();
            guiInfo.cbSize = Marshal.SizeOf(guiInfo);
            bool success = User32.GetGUIThreadInfo(0, out guiInfo);

            if (!success)
            {
                return false;
            }

            // The client rectangle is taken as relative to the active window, so without that
            // window it cannot be converted.
            if (guiInfo.hwndActive == IntPtr.Zero)
            {
                return false;
            }

            Point pt = new Point(clientCaretRec.Left, clientCaretRec.Top);
            if (!User32.ClientToScreen(guiInfo.hwndActive, ref pt))
            {
                return false;
            }

            Point pt2 = new Point(clientCaretRec.Right, clientCaretRec.Bottom);
            if (!User32.ClientToScreen(guiInfo.hwndActive, ref pt2))
            {
                return false;
            }

            // Both corners are converted and the size is rebuilt from them; for example client
            // (10,20)-(12,40) with the window's client origin at screen (100,200) gives (110,220),
            // size 2x20.
            screenCaretRec = new Rectangle(pt.X, pt.Y, pt2.X - pt.X, pt2.Y - pt.Y);

            return true;
        }

        public static bool GetScreenCaretRectangle(out Rectangle caretRec)
        {
            caretRec = Rectangle.Empty;
            Rectangle clientCaretRec = Rectangle.Empty;
            // Client coordinates must come first because the second step converts them relative to
            // the same active window.
            if (!GetClientCaretRectangle(out clientCaretRec))
            {
                return false;
            }

            if (!GetScreenCaretRectangle(clientCaretRec, out caretRec))
            {
                return false;
            }

            return true;
        }

        public static bool GetForegroundWindowRectangle(out Rectangle foregroundWinRec)
        {
            foregroundWinRec = Rectangle.Empty;

            User32.RECT rect = new User32.RECT();
            // GetWindowRect returns the whole window, frame included, in screen coordinates.
            if (User32.GetWindowRect(User32.GetForegroundWindow(), ref rect))
            {
                foregroundWinRec = new Rectangle(rect.left, rect.top, rect.right - rect.left, rect.bottom - rect.top);
                return true;
            }
            return false;
        }

        public static bool DoesWindowFitOnScreen(Rectangle winRec)
        {
            // The working area excludes the taskbar and belongs to the monitor holding the
            // rectangle's top-left point, so a window that spans two monitors does not fit.
            Rectangle screenWorkingArea = Screen.GetWorkingArea(new Point(winRec.X, winRec.Y));

            bool ret = screenWorkingArea.Contains(winRec);
            return ret;
        }

        public static bool GetWindowLocationNearRectangle(Rectangle rec, Size winSize, WindowCorner preferredCorner, out WindowLocation winLoc)
        {
            return GetWindowLocationNearRectangle(rec, winSize.Width, winSize.Height, preferredCorner, out winLoc);
        }

        public static bool GetWindowLocationNearRectangle(Rectangle rec, Size winSize, out WindowLocation winLoc)
        {
            return GetWindowLocationNearRectangle(rec, winSize.Width, winSize.Height, WindowCorner.BottomLeft, out winLoc);
        }

        public static bool GetWindowLocationNearRectangle(Rectangle rec, int winWidth, int winHeight, WindowCorner preferredCorner, out WindowLocation winLoc)
        {
            // CaretRec is stored first because doIFit reads the caret position from winLoc; if
            // nothing fits, winLoc keeps X=0, Y=0 and corner None.
            winLoc = new WindowLocation();
            winLoc.X = 0;
            winLoc.Y = 0;
            winLoc.CaretRec = rec;
            winLoc.CornerNearCaret = WindowCorner.None;

            if (rec == Rectangle.Empty)
            {
                return false;
            }

            // A window of zero or negative size never gets a location.
            if (winWidth <= 0 || winHeight <= 0)
            {
                return false;
            }

            if (doIFit(preferredCorner, winWidth, winHeight, ref winLoc))
            {
                return true;
            }

            // The preferred corner's horizontal mirror is tried next, then the fixed order below,
            // so some corners may be tested twice; None as a preference mirrors to None, which
            // doIFit always rejects.
            if (doIFit(get2ndCornerPriority(preferredCorner), winWidth, winHeight, ref winLoc))
            {
                return true;
            }

            if (doIFit(WindowCorner.BottomLeft, winWidth, winHeight, ref winLoc))
            {
                return true;
            }

            if (doIFit(WindowCorner.BottomRight, winWidth, winHeight, ref winLoc))
            {
                return true;
            }

            if (doIFit(WindowCorner.TopLeft, winWidth, winHeight, ref winLoc))
            {
                return true;
            }

            if (doIFit(WindowCorner.TopRight, winWidth, winHeight, ref winLoc))
            {
                return true;
            }

            return false;
        }

        #region function GetWindowLocationAtForegroundCenter

        public static bool GetWindowLocationAtForegroundCenter(Size winSize, out WindowLocation winLoc)
        {
            return GetWindowLocationAtForegroundCenter(winSize.Width, winSize.Height, out winLoc);
        }
        public static bool GetWindowLocationAtForegroundCenter(int winWidth, int winHeight, out WindowLocation winLoc)
        {
            #region Initialization
            winLoc = new WindowLocation();
            winLoc.X = 0;
            winLoc.Y = 0;
            winLoc.CaretRec = Rectangle.Empty;
            winLoc.CornerNearCaret = WindowCorner.None;
            #endregion

            #region foreground win rectangle
            User32.RECT rect = new User32.RECT();
            if (User32.GetWindowRect(User32.GetForegroundWindow(), ref rect))
            {
                // For example a foreground window spanning x 100 to 900 gives a centre of 500, and
                // a 300-wide window then gets X 350.
                int centerWinX = rect.left + (rect.right - rect.left)/2;
                int centerWinY = rect.top + (rect.bottom - rect.top)/2;

                Rectangle screenRec = new Rectangle(centerWinX - winWidth/2, centerWinY - winHeight/2, winWidth, winHeight);
                // Unlike the screen-centre version, this fails if the centred window would not lie
                // entirely within one monitor's working area.
                if (ScreenLocation.DoesWindowFitOnScreen(screenRec))
                {
                    winLoc.X = screenRec.X;
                    winLoc.Y = screenRec.Y;
                    return true;
                }
            }
            #endregion

            return false;
        }
        public static bool GetWindowLocationAtScreenCenter(Size winSize, out WindowLocation winLoc)
        {
            return GetWindowLocationAtScreenCenter(winSize.Width, winSize.Height, out winLoc);
        }
        public static bool GetWindowLocationAtScreenCenter(int winWidth, int winHeight, out WindowLocation winLoc)
        {
            #region Initialization
            winLoc = new WindowLocation();
            winLoc.X = 0;
            winLoc.Y = 0;
            winLoc.CaretRec = Rectangle.Empty;
            winLoc.CornerNearCaret = WindowCorner.None;
            #endregion

            #region foreground win rectangle
            User32.RECT rect = new User32.RECT();
            if (User32.GetWindowRect(User32.GetForegroundWindow(), ref rect))
            {
                // Uses the monitor that holds the foreground window's top-left point.
                Rectangle screenWorkingArea = Screen.GetWorkingArea(new Point(rect.left, rect.top));

                int x = screenWorkingArea.Left + (screenWorkingArea.Right - screenWorkingArea.Left)/2;
                int y = screenWorkingArea.Top + (screenWorkingArea.Bottom - screenWorkingArea.Top)/2;

                // For a working area from 0 to 1920 and a 400-wide window, X is 960 - 200 = 760;
                // no fit check is made, so the result is true whenever GetWindowRect succeeds.
                winLoc.X = x - winWidth/2;
                winLoc.Y = y - winHeight/2;
                return true;
            }
            #endregion

            return false;
        }

        #endregion

        private static WindowCorner get2ndCornerPriority(WindowCorner corner)
        {
            // The mirror keeps the vertical side and swaps left with right.
            if (corner == WindowCorner.BottomLeft)
            {
                return WindowCorner.BottomRight;
            }
            if (corner == WindowCorner.BottomRight)
            {
                return WindowCorner.BottomLeft;
            }
            if (corner == WindowCorner.TopLeft)
            {
                return WindowCorner.TopRight;
            }
            if (corner == WindowCorner.TopRight)
            {
                return WindowCorner.TopLeft;
            }

            return WindowCorner.None;
        }

        /// <summary>
        /// The corner names the window corner that touches the caret: Bottom* puts the window above
        /// the caret, Top* below it, *Left to the caret's right and *Right to its left. Each
        /// candidate is tested against the screen, and only a fit writes X, Y and the corner into
        /// winLoc.
        /// </summary>
        private static bool doIFit(WindowCorner corner, int winWidth, int winHeight, ref WindowLocation winLoc)
        {
            Rectangle rec;
            switch (corner)
            {
                case WindowCorner.BottomLeft:
                    rec = new Rectangle(winLoc.CaretRec.Right, winLoc.CaretRec.Top - winHeight, winWidth, winHeight);
                    if (ScreenLocation.DoesWindowFitOnScreen(rec))
                    {
                        winLoc.X = winLoc.CaretRec.Right;
                        // The stored Y is one pixel above the tested rectangle; for a caret at
                        // (500,300) sized 2x20 and a 200x100 window, the test uses (502,200) and
                        // the result is X 502, Y 199.
                        winLoc.Y = winLoc.CaretRec.Top - winHeight - 1;
                        winLoc.CornerNearCaret = WindowCorner.BottomLeft;
                        return true;
                    }
                    break;
                case WindowCorner.BottomRight:
                    rec = new Rectangle(winLoc.CaretRec.Left - winWidth, winLoc.CaretRec.Top - winHeight, winWidth, winHeight);
                    if (ScreenLocation.DoesWindowFitOnScreen(rec))
                    {
                        // Right-anchored placements are stored 5 pixels further right than the
                        // tested rectangle, overlapping toward the caret.
                        winLoc.X = winLoc.CaretRec.Left - winWidth + 5;
                        winLoc.Y = winLoc.CaretRec.Top - winHeight - 1;
                        winLoc.CornerNearCaret = WindowCorner.BottomRight;
                        return true;
                    }
                    break;
                case WindowCorner.TopLeft:
                    rec = new Rectangle(winLoc.CaretRec.Right, winLoc.CaretRec.Bottom, winWidth, winHeight);
                    if (ScreenLocation.DoesWindowFitOnScreen(rec))
                    {
                        winLoc.X = winLoc.CaretRec.Right;
                        // One pixel up, so the window's top row lies on the caret's last row.
                        winLoc.Y = winLoc.CaretRec.Bottom - 1;
                        winLoc.CornerNearCaret = WindowCorner.TopLeft;
                        return true;
                    }
                    break;
                case WindowCorner.TopRight:
                    rec = new Rectangle(winLoc.CaretRec.Left - winWidth, winLoc.CaretRec.Bottom, winWidth, winHeight);
                    if (ScreenLocation.DoesWindowFitOnScreen(rec))
                    {
                        winLoc.X = winLoc.CaretRec.Left - winWidth + 5;
                        winLoc.Y = winLoc.CaretRec.Bottom - 1;
                        winLoc.CornerNearCaret = WindowCorner.TopRight;
                        return true;
                    }
                    break;
            }
            // None, or any value not handled above, never fits.
            return false;
        }
    }
}
