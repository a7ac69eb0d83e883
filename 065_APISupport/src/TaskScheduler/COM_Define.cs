/*
 * Declares two Task Scheduler COM interfaces for managed code. [TypeIdentifier] makes them local
 * type-equivalent types, matched to the COM types by their GUIDs. IExecAction exposes the program
 * path and arguments of an action, and IActionCollection.Create makes a new action of a given
 * _TASK_ACTION_TYPE. Each member's DispId ties it to the matching COM member.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TaskScheduler
{
    [ComImport]
    [TypeIdentifier]
    [Guid("4C3D624D-FD6B-49A3-B9B7-09CB3CD3F047")]
    public interface IExecAction : IAction
    {
        /// <summary>
        /// The getter and setter share DispId 10 as one property get/put pair, with the value
        /// crossing as a BSTR.
        /// </summary>
        [DispId(10)]
        string Path
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(10)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(10)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(11)]
        string Arguments
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(11)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(11)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

    }

    [ComImport]
    [TypeIdentifier]
    [Guid("02820E19-7B98-4ED2-B2E8-FDCCCEFF619B")]
    [DefaultMember("Item")]
    public interface IActionCollection : IEnumerable
    {
        /// <summary>
        /// Returns the new action as the base IAction. Setting Path or Arguments needs the result
        /// viewed as IExecAction.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IAction Create([In] _TASK_ACTION_TYPE Type);

    }
}
