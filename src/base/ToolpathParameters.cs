/*
 * Defines serializable enumerations for toolpath options: axis type, how the stock is defined, and
 * the tip compensation point; each one starts explicitly at zero and numbers the rest in sequence.
 */
using System;

namespace ModuleWorks.ToolpathParameters
{
    [Serializable]
    public enum AxisType
    {
        MCM_5AX_AT_X_AXIS = 0,
        MCM_5AX_AT_Y_AXIS,
        MCM_5AX_AT_Z_AXIS,
        MCM_5AX_AT_LINE,
        MCM_5AX_AT_AUTO

    }

    [Serializable]
    public enum StockDefBy
    {
        MCM_5AX_SDB_JOB_SETUP = 0,
        MCM_5AX_SDB_SEL_GEO,
        MCM_5AX_SDB_STOCK_MODEL,
        MCM_5AX_SDB_AUTODETECT
    }

    [Serializable]
    public enum TipCompType
    {
        MCM_5AX_TCT_CENTER = 0,
        MCM_5AX_TCT_TIP
    }
}
