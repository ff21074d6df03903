/*
 * Generic interface for objects that return a typed copy of themselves.
 */
using System;

namespace Cyleno.Common.UI.Controls.Scheduler
{
  internal interface ICloneable<T>
  {
   T Clone();
  }
}
