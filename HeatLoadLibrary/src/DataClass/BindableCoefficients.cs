/*
 * Pairs a name with a list of VariableCoefficient objects; the list reference is stored as passed,
 * not copied.
 */
using System.Collections.Generic;

namespace HeatLoadLibrary.DataClass
{
    public class BindableCoefficients
    {
        public string Name { get; private set; }
        public IList<VariableCoefficient> Coefficients { get; private set; }

        public BindableCoefficients(string name, IList<VariableCoefficient> coefficients)
        {
            Name = name;
            Coefficients = coefficients;
        }
    }
}
