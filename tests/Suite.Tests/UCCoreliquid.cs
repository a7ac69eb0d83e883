using System;
using System.Collections.Generic;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    // 027_UCCoreliquid, the "Coreliquid" UI plug-in (UC_Coreliquid.dll). Its pages are WPF, and its
    // DataCenter reads the user's SID through WindowsIdentity.User when first touched, which Mono does
    // not implement, so the pages' rules are read through.
    public class UCCoreliquid_Tests
    {
    }
}
