using System.ComponentModel.DataAnnotations;
using System.Web;

namespace BRARENEX.Workflow.Apis.Attributes.Validation
{
    /// <summary>
    /// Comparison applied between the validated property and another property or a pattern. The
    /// ordering members read "other property" against "property being validated", so GreaterThan
    /// means the other value must be the larger one.
    /// </summary>
    public enum Operator
    {
        /// <summary>
        /// Both values must be equal
        /// </summary>
        EqualTo,
        /// <summary>
        /// Both values must not be equal
        /// </summary>
        NotEqualTo,
        /// <summary>
        /// The other property  should be greater than the property being validated
        /// </summary>
        GreaterThan,
        /// <summary>
        /// The other property should be less than the property being validated
        /// </summary>
        LessThan,
        /// <summary>
        /// The other property should be greater than or same as the property being validated
        /// </summary>
        GreaterThanOrEqualTo,
        /// <summary>
        /// The other property should be less than or same as the property being validated
        /// </summary>
        LessThanOrEqualTo,
        /// <summary>
        /// The Current propety should match Pattern defined
        /// </summary>
        RegExMatch,
        /// <summary>
        /// The Current propety should not match Pattern defined
        /// </summary>
        NotRegExMatch
        
    }
}
