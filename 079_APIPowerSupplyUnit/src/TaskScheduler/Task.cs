/*
 * Declares managed views of Task Scheduler COM interfaces for building and running scheduled
 * tasks. A task definition exposes registration info, triggers, settings, a principal and an
 * action collection. Create on that collection makes an action of a given type, and an exec action
 * holds a program path and arguments. A registered task reports its name, path, state and last
 * result and can be run, which yields a running task, while a collection of registered tasks can
 * be walked with foreach. Each interface is bound to its COM counterpart by its Guid and each
 * member by its DispId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TaskScheduler
{
    /// <summary>
    /// ComImport means these objects come from COM and not from managed code. TypeIdentifier lets
    /// the runtime treat this declaration as the same type as another one with the same Guid, and
    /// DefaultMember names Item as the default member.
    /// </summary>
    [ComImport, DefaultMember("Item"), Guid("02820E19-7B98-4ED2-B2E8-FDCCCEFF619B"), TypeIdentifier]
    public interface IActionCollection : IEnumerable
    {
        /// <summary>
        /// The returned IAction is a COM object. Casting it to IExecAction queries for that
        /// interface, which gives access to Path and Arguments.
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IAction Create([In] _TASK_ACTION_TYPE Type);
    }

    [ComImport, Guid("4C3D624D-FD6B-49A3-B9B7-09CB3CD3F047"), TypeIdentifier]
    public interface IExecAction : IAction
    {
        [DispId(10)]
        string Path { [DispId(10)] [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [DispId(10)] set; }
        [DispId(11)]
        string Arguments { [DispId(11)] [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [DispId(11)] set; }
    }

    [ComImport, Guid("D98D51E5-C9B4-496A-A9C1-18980261CF0F"), TypeIdentifier]
    public interface IPrincipal
    {
        [DispId(3)]
        string UserId { [DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [DispId(3)] set; }
        [DispId(4)]
        _TASK_LOGON_TYPE LogonType { [DispId(4)] get; [param: In] [DispId(4)] set; }
        [DispId(5)]
        string GroupId { [DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [DispId(5)] set; }
        [DispId(6)]
        _TASK_RUNLEVEL RunLevel { [DispId(6)] get; [param: In] [DispId(6)] set; }
    }

    /// <summary>
    /// Path has DispId 0, the automation default-value id, which matches DefaultMember("Path").
    /// </summary>
    [ComImport, Guid("9C86F320-DEE3-4DD1-B972-A303F26B061E"), DefaultMember("Path"), TypeIdentifier]
    public interface IRegisteredTask
    {
        [DispId(1)]
        string Name { [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0)]
        string Path { [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(2)]
        _TASK_STATE State { [DispId(2)] get; }
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IRunningTask Run([In, MarshalAs(UnmanagedType.Struct)] object @params);
        [DispId(9)]
        int LastTaskResult { [DispId(9)] get; }
    }

    [ComImport, DefaultMember("Item"), Guid("86627EB4-42A7-41E4-A4D9-AC33A72F2D52"), TypeIdentifier]
    public interface IRegisteredTaskCollection : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard automation id for a new enumerator. The custom marshaler turns
        /// the returned COM enumerator into an IEnumerator so that foreach works, and new hides the
        /// inherited GetEnumerator.
        /// </summary>
        [DispId(-4)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [ComImport, Guid("416D8B73-CB41-4EA1-805C-9BE9A5AC4A74"), TypeIdentifier]
    public interface IRegistrationInfo
    {
        [DispId(1)]
        string Description { [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [DispId(1)] set; }
        [DispId(2)]
        string Author { [DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [DispId(2)] set; }
    }

    [ComImport, Guid("653758FB-7B9A-4F1E-A471-BEEB8E9B834E"), DefaultMember("InstanceGuid"), TypeIdentifier]
    public interface IRunningTask
    {
        [DispId(0)]
        string InstanceGuid { [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComImport, Guid("F5BC8FC5-536D-4F77-B852-FBC1356FDEB6"), TypeIdentifier]
    public interface ITaskDefinition
    {
        [DispId(1)]
        IRegistrationInfo RegistrationInfo { [DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [DispId(1)] set; }
        [DispId(2)]
        ITriggerCollection Triggers { [DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [DispId(2)] set; }
        [DispId(7)]
        ITaskSettings Settings { [DispId(7)] [return: MarshalAs(UnmanagedType.Interface)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [DispId(7)] set; }
        [DispId(12)]
        IPrincipal Principal { [DispId(12)] [return: MarshalAs(UnmanagedType.Interface)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [DispId(12)] set; }
        [DispId(13)]
        IActionCollection Actions { [DispId(13)] [return: MarshalAs(UnmanagedType.Interface)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [DispId(13)] set; }
    }
}
