/*
 * Declares three small contracts: one exposing a CommandStep, one a settable object return value,
 * and one a settable validity flag.
 */
using System;
using DesktopDictation.CommandEditor.Models;

namespace DesktopDictation.CommandEditor.Interfaces
{
     public interface ICommandStep
    {
        CommandStep CommandStep { get; set; }
    }

     public interface IFDReturnValue
     {
         Object ReturnValue { get; set; }
     }

     public interface IFDAction
     {
         bool AmIValid { get; set; }
     }
}
