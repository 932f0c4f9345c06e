/*
 * Declares an empty marker attribute with no data and no AttributeUsage limit, so it can mark any
 * target.
 */
using System;
using System.Security.Permissions;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.LocalNetV3.Shared;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
   public class MarshalByRefAttribute : Attribute
   {
      public MarshalByRefAttribute()
      { }
   }
   
}
