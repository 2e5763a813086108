using System;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpo.Helpers {
	/// <summary>
	/// Evaluates criteria over one object: property paths read its members, numbers compare by
	/// their value, other constants after conversion to the member's type.
	/// </summary>
	public class CriteriaEvaluator : IClientCriteriaVisitor {
		private readonly object theObject;
		private CriteriaEvaluator(object theObject) {
			this.theObject = theObject;
		}
		public static object Evaluate(object theObject, CriteriaOperator criteria) {
			return new CriteriaEvaluator(theObject).Evaluate(criteria);
		}
		public static bool Fit(object theObject, CriteriaOperator criteria) {
			return ReferenceEquals(criteria, null) || true.Equals(Evaluate(theObject, criteria));
		}
		private object Evaluate(CriteriaOperator op) {
			return ReferenceEquals(op, null) ? null : op.Accept(this);
		}
		private static bool IsNumber(object value) {
			TypeCode code = Convert.GetTypeCode(value);
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}
		private static int Compare(object left, object right) {
			if(left == null || right == null)
				return left == null && right == null ? 0 : left == null ? -1 : 1;
			if(left.GetType() != right.GetType()) {
				if(left is Guid)
					right = new Guid(right.ToString());
				else if(right is Guid)
					left = new Guid(left.ToString());
				else if(IsNumber(left) && IsNumber(right))
					return Convert.ToDecimal(left).CompareTo(Convert.ToDecimal(right));
				else if(left is IConvertible && right is IConvertible)
					right = Convert.ChangeType(right, left.GetType());
			}
			return left is IComparable ? ((IComparable)left).CompareTo(right) : (Equals(left, right) ? 0 : 1);
		}
		object IClientCriteriaVisitor.Visit(OperandProperty theOperand) {
			object value = theObject;
			foreach(string name in theOperand.PropertyName.Split('.')) {
				if(value == null)
					return null;
				System.Reflection.MemberInfo[] members = value.GetType().GetMember(name);
				if(members.Length == 0)
					throw new InvalidOperationException(string.Format("The '{0}' class has no '{1}' member", value.GetType().Name, name));
				value = new Metadata.XPMemberInfo(members[0]).GetValue(value);
			}
			return value;
		}
		object IClientCriteriaVisitor.Visit(AggregateOperand theOperand) {
			throw new NotSupportedException("Aggregates are not evaluated in memory");
		}
		object ICriteriaVisitor.Visit(FunctionOperator theOperator) {
			throw new NotSupportedException("Functions are not evaluated in memory");
		}
		object ICriteriaVisitor.Visit(OperandValue theOperand) {
			return theOperand.Value;
		}
		object ICriteriaVisitor.Visit(GroupOperator theOperator) {
			bool isAnd = theOperator.OperatorType == GroupOperatorType.And;
			foreach(CriteriaOperator op in theOperator.Operands) {
				if(true.Equals(Evaluate(op)) != isAnd)
					return !isAnd;
			}
			return isAnd;
		}
		object ICriteriaVisitor.Visit(InOperator theOperator) {
			object left = Evaluate(theOperator.LeftOperand);
			foreach(CriteriaOperator op in theOperator.Operands)
				if(Compare(left, Evaluate(op)) == 0)
					return true;
			return false;
		}
		object ICriteriaVisitor.Visit(UnaryOperator theOperator) {
			object operand = Evaluate(theOperator.Operand);
			switch(theOperator.OperatorType) {
				case UnaryOperatorType.Not:
					return !true.Equals(operand);
				case UnaryOperatorType.IsNull:
					return operand == null;
				default:
					return -Convert.ToDecimal(operand);
			}
		}
		object ICriteriaVisitor.Visit(BinaryOperator theOperator) {
			int result = Compare(Evaluate(theOperator.LeftOperand), Evaluate(theOperator.RightOperand));
			switch(theOperator.OperatorType) {
				case BinaryOperatorType.Equal: return result == 0;
				case BinaryOperatorType.NotEqual: return result != 0;
				case BinaryOperatorType.Greater: return result > 0;
				case BinaryOperatorType.Less: return result < 0;
				case BinaryOperatorType.LessOrEqual: return result <= 0;
				default: return result >= 0;
			}
		}
		object ICriteriaVisitor.Visit(BetweenOperator theOperator) {
			object value = Evaluate(theOperator.TestExpression);
			return Compare(value, Evaluate(theOperator.BeginExpression)) >= 0 && Compare(value, Evaluate(theOperator.EndExpression)) <= 0;
		}
	}
	public class ObjectChangeEventArgs : EventArgs {
		public ObjectChangeEventArgs(object theObject) {
			Object = theObject;
		}
		public object Object { get; private set; }
	}
}
