/*
 * Rebuilds a criteria tree node by node through the visitor methods, copying each operator and
 * operand. Any constant value whose object the nested unit of work's dictionary recognizes as a
 * class is replaced by the result of GetParentObject. Property operands pass through unchanged.
 * GetNestedCriteria is the entry point, and Process handles null operands.
 */
using DevExpress.Data.Filtering;
namespace DevExpress.Xpo.Helpers {
	public class ParentCriteriaGenerator : IClientCriteriaVisitor, ICriteriaVisitor {
		protected readonly NestedUnitOfWork NUOW;
		protected ParentCriteriaGenerator(NestedUnitOfWork nuow) {
			this.NUOW = nuow;
		}
		object IClientCriteriaVisitor.Visit(OperandProperty theOperand) {
			return theOperand;
		}
		object IClientCriteriaVisitor.Visit(AggregateOperand theOperand) {
			// Only the aggregated expression and the condition are rewritten. The collection
			// property path is reused as is, and a null condition stays null through Process.
			return new AggregateOperand(theOperand.CollectionProperty, Process(theOperand.AggregatedExpression), theOperand.AggregateType, Process(theOperand.Condition));
		}
		object ICriteriaVisitor.Visit(FunctionOperator theOperator) {
			FunctionOperator res = new FunctionOperator(theOperator.OperatorType);
			foreach(CriteriaOperator o in theOperator.Operands) {
				res.Operands.Add(Process(o));
			}
			return res;
		}
		object ICriteriaVisitor.Visit(OperandValue theOperand) {
			// QueryClassInfo returns null for values the dictionary does not know, such as numbers
			// or strings, so those operands are returned unchanged rather than copied.
			if(NUOW.Dictionary.QueryClassInfo(theOperand.Value) == null)
				return theOperand;
			return new OperandValue(NUOW.GetParentObject(theOperand.Value));
		}
		object ICriteriaVisitor.Visit(GroupOperator theOperator) {
			// Starting from null, each processed operand is folded into the result in order, so a
			// group with no operands yields null.
			CriteriaOperator result = null;
			foreach(CriteriaOperator op in theOperator.Operands) {
				result = GroupOperator.Combine(theOperator.OperatorType, result, Process(op));
			}
			return result;
		}
		object ICriteriaVisitor.Visit(InOperator theOperator) {
			InOperator res = new InOperator();
			res.LeftOperand = Process(theOperator.LeftOperand);
			foreach(CriteriaOperator op in theOperator.Operands) {
				res.Operands.Add(Process(op));
			}
			return res;
		}
		object ICriteriaVisitor.Visit(UnaryOperator theOperator) {
			return new UnaryOperator(theOperator.OperatorType, Process(theOperator.Operand));
		}
		object ICriteriaVisitor.Visit(BinaryOperator theOperator) {
			return new BinaryOperator(Process(theOperator.LeftOperand), Process(theOperator.RightOperand), theOperator.OperatorType);
		}
		object ICriteriaVisitor.Visit(BetweenOperator theOperator) {
			return new BetweenOperator(Process(theOperator.TestExpression), Process(theOperator.BeginExpression), Process(theOperator.EndExpression));
		}
		CriteriaOperator Process(CriteriaOperator op) {
			// Null operands are returned as null so that optional parts, such as an aggregate
			// without a condition, survive the copy.
			if(object.ReferenceEquals(op, null))
				return null;
			return (CriteriaOperator)op.Accept(this);
		}
		public static CriteriaOperator GetNestedCriteria(NestedUnitOfWork nuow, CriteriaOperator op) {
			return new ParentCriteriaGenerator(nuow).Process(op);
		}
	}
}
