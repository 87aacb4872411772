/*
 * Checks that DeepCopy returns a separate VariableCoefficient that keeps every field and raises
 * PropertyChanged when Value or Min changes. The arguments are component, function, coefficient
 * name, day category, min, max and value.
 */
using System.Collections.Generic;
using HeatLoadLibrary.DataClass;
using Xunit;

namespace HeatLoad.Tests
{
    public class VariableCoefficientTests
    {
        [Fact]
        public void DeepCopyIsIndependentAndValueChangesNotify()
        {
            var original = new VariableCoefficient("time", "egh1", "hg", DayCategory.Free, 1, 5, 3);
            var copy = original.DeepCopy();
            var changed = new List<string>();
            copy.PropertyChanged += (o, e) => changed.Add(e.PropertyName);

            copy.Value = 4;
            copy.Min = 0;

            Assert.Equal(new[] { "Value", "Min" }, changed);
            Assert.Equal(3, original.Value);
            Assert.Equal(1, original.Min);
            // The tuple compares all the copied fields that are not changed above in one
            // assertion.
            Assert.Equal(("time", "egh1", "hg", DayCategory.Free, 5.0), (copy.ComponentName, copy.FunctionName, copy.CoefficientName, copy.DayCategory, copy.Max));
        }
    }
}
