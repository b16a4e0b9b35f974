using Lantedor.Windows.Controls;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
   /// <summary>
   /// Text box for Plate Text filters.
   /// </summary>
   public sealed class PlateTextBox : EmoTextBox
   {
      /// <summary>
      /// A lone * or ? is accepted as a plate wildcard even though the base alphanumeric check
      /// would otherwise decide. All other text is still left to the base rule.
      /// </summary>
      protected override bool IsValueValidForAlphanumeric(string text)
      {
         if (text == "*" || text == "?")
            return true;

         return base.IsValueValidForAlphanumeric(text);
      }
   }
}
