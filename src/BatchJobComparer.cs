/*
 * Orders BatchJob instances by ascending Priority number, so priority 1 sorts before 5, for
 * List.Sort and other IComparer users. The non-generic overload checks types and then hands off to
 * the generic one.
 */
using Talnonex.AccuMark;
using System;
using System.Collections.Generic;

namespace Talnonex.AccuMark.Batch
{
   public class BatchJobComparer : IComparer<BatchJob>, System.Collections.IComparer
   {
      #region Interface
      public int Compare(BatchJob x, BatchJob y)
      {
         // Null sorts before any job, and two nulls compare equal.
         if (x == null && y == null) return 0;
         if (x != null && y == null) return 1;
         if (x == null && y != null) return -1;
         //sort higher priorities ahead of lower ones  ( so 1 goes before 5 )
         if (x.Priority < y.Priority) return -1;
         // Equal priorities compare as 0. List.Sort is not stable, so jobs with the same priority
         // may change their relative order.
         if (x.Priority == y.Priority) return 0;
         return 1;
      }

      public int Compare(object x, object y)
      {
         // The check uses the exact type, so a subclass of BatchJob is rejected here.
         if (x != null && x.GetType() != typeof(BatchJob)) throw new ArgumentException("x is not a BatchJob object", "x");
         if (y != null && y.GetType() != typeof(BatchJob)) throw new ArgumentException("y is not a BatchJob object", "y");
         return Compare(x as BatchJob, y as BatchJob);
      } 

      #endregion
   }
}
