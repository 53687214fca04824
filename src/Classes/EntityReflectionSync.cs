using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Reflection;

namespace PU.Classes
{
    /// <summary>
    /// Helpers that let a context "mirror" an entity that was loaded in
    /// another DbContext, without a loop over every mapped property.
    ///
    /// Every non-virtual instance property that has a public setter is treated
    /// as "an assignable column on the entity".
    /// </summary>
    public static class EntityReflectionSync
    {
        /// <summary>
        /// Return the names of the assignable scalar columns of <paramref name="t"/>.
        /// </summary>
        public static string[] Names(System.Type t)
        {
            // GetSetMethod() returns only a public setter, so non-public properties drop out
            // despite the flags. Virtual setters are excluded too, which leaves plain columns.
            return t.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(p => { MethodInfo sm = p.GetSetMethod(); return sm != null && !sm.IsVirtual; })
                .Select(field => field.Name)
                .ToArray();
        }

        /// <summary>
        /// Copy every listed (non-skipped) assignable column of <paramref name="source"/>
        /// onto the matching column of <paramref name="dest"/>, but only where the
        /// value actually changed. Returns true if at least one column changed.
        /// </summary>
        public static bool ApplyDiff(object dest, object source, string[] names, string skipContains)
        {
            bool reallyModified = false;
            foreach (string name in names)
            {
                // Names may carry leading underscores, so "_Price" is looked up as "Price".
                string colName = name.TrimStart('_');
                // This is an ordinal, case-sensitive substring match. A null or empty skipContains
                // skips nothing.
                if (!string.IsNullOrEmpty(skipContains) && colName.IndexOf(skipContains, System.StringComparison.Ordinal) >= 0)
                {
                    continue;
                }

                PropertyInfo prop = dest.GetType().GetProperty(colName);
                PropertyInfo matchingPropInSet = source.GetType().GetProperty(colName);
                if (prop == null || matchingPropInSet == null)
                {
                    continue;
                }

                object oldValue = prop.GetValue(dest);
                object newValue = matchingPropInSet.GetValue(source);
                // Values are compared by their ToString text, with null read as "". So null
                // against "" counts as unchanged, and int 5 against long 5 counts as equal.
                string oldValueStr = oldValue?.ToString() ?? "";
                string newValueStr = newValue?.ToString() ?? "";
                if (oldValueStr != newValueStr)
                {
                    reallyModified = true;
                    // The source's original object is stored, not its string form.
                    prop.SetValue(dest, newValue);
                }
            }

            return reallyModified;
        }

        /// <summary>
        /// Copy the listed columns of <paramref name="source"/> onto a fresh T.
        /// Columns missing on either the source or T are silently skipped.
        /// </summary>
        public static T CloneScalars<T>(object source, string[] names) where T : new()
        {
            T clone = new T();
            foreach (string name in names)
            {
                string colName = name.TrimStart('_');
                PropertyInfo p = source.GetType().GetProperty(colName);
                if (p == null) continue; // column not on the source type
                PropertyInfo cp = clone.GetType().GetProperty(colName);
                if (cp == null) continue; // not declared on T - skip
                cp.SetValue(clone, p.GetValue(source));
            }
            return clone;
        }

        /// <summary>Read the entity's ID property generically.</summary>
        public static long IdOf(object entity)
        {
            // This needs a public property named exactly "ID" whose value converts to long.
            // Without it, GetValue is called on null and throws.
            return System.Convert.ToInt64(entity.GetType().GetProperty("ID").GetValue(entity));
        }

        /// <summary>
        /// Apply <paramref name="source"/>'s scalar columns to the instance tracked
        /// as <paramref name="dest"/> and, if something changed, mark it Modified so
        /// a following SaveChanges produces an UPDATE. The generic equivalent of
        /// <see cref="ApplyDiff"/> that also flips <see cref="EntityState.Modified"/>.
        /// </summary>
        public static void MarkIfEdited(DbContext db, object dest, object source, string[] names, string skipContains)
        {
            if (ApplyDiff(dest, source, names, skipContains))
            {
                // The state changes only when a column changed. Setting Modified marks every
                // property modified, so the UPDATE writes all columns.
                db.Entry(dest).State = EntityState.Modified;
            }
        }
    }
}
