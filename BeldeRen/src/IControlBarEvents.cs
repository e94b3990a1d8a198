/*
 * Declares a single Quit member at DispId 101 for a late-bound client.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DorriNia;

namespace BeldeRen
{
    [ComVisible(true), 
    Guid("D4E3FEF5-2983-4517-8428-AB78A4CEAB41"), 
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IControlBarEvents
    {
        [DispId(101)]
        void Quit();

    }
}
