/*
 * Value kinds a filter property can hold: double, four integer widths, or a color.
 */
using System;

namespace VideoTimeline.MediaDraw.EventsDef
{
    public enum FilterPropertyType { Double, Long, Integer, Short, Byte, Color };
}
