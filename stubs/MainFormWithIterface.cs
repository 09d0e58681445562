// Stand-in for the host program's plug-in interface (MainFormWithIterface): the host is not here.
using System;
using System.Collections.Generic;

namespace MainFormWithIterface
{
    public interface IDrawMethod
    {
        // The fields a plug-in draws and the action that draws them
        (string[] fields, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>> func) DrawMethod();
    }
}
