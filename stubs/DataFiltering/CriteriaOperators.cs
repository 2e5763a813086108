// Stand-in for the criteria operators of DevExpress.Data.Filtering: operators hold their operands, Accept calls the visitor, Parse reads the criteria language.
using System;
using System.Collections.Generic;
using DevExpress.Data.Filtering.Helpers;

namespace DevExpress.Data.Filtering {
    public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual }
    public enum UnaryOperatorType { Not, IsNull, Minus }
    public enum GroupOperatorType { And, Or }
    public enum Aggregate { Exists, Count, Max, Min, Sum, Avg }
    public enum FunctionOperatorType { Iif, IsNullOrEmpty, Len, Upper, Lower }
    public interface ICriteriaVisitor {
        object Visit(BetweenOperator theOperator);
        object Visit(BinaryOperator theOperator);
        object Visit(UnaryOperator theOperator);
        object Visit(InOperator theOperator);
        object Visit(GroupOperator theOperator);
        object Visit(OperandValue theOperand);
        object Visit(FunctionOperator theOperator);
    }
    public interface IClientCriteriaVisitor : ICriteriaVisitor {
        object Visit(OperandProperty theOperand);
        object Visit(AggregateOperand theOperand);
    }
    public class CriteriaOperatorCollection : List<CriteriaOperator> { }
    public abstract class CriteriaOperator {
        public abstract object Accept(ICriteriaVisitor visitor);
        /// <summary>
        /// Reads criteria such as "[Owner.Name] = ? And Not Active"; each '?' takes the next of
        /// the parameters.
        /// </summary>
        public static CriteriaOperator Parse(string criteria, params object[] parameters) {
            return new CriteriaParser(criteria, parameters).Parse();
        }
    }
    public class OperandValue : CriteriaOperator {
        public OperandValue() { }
        public OperandValue(object value) { Value = value; }
        public object Value { get; set; }
        public override object Accept(ICriteriaVisitor visitor) { return visitor.Visit(this); }
    }
    public class OperandProperty : CriteriaOperator {
        public OperandProperty(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; set; }
        public override object Accept(ICriteriaVisitor visitor) { return ((IClientCriteriaVisitor)visitor).Visit(this); }
    }
    public class AggregateOperand : CriteriaOperator {
        public AggregateOperand(OperandProperty collectionProperty, CriteriaOperator aggregatedExpression, Aggregate aggregateType, CriteriaOperator condition) {
            CollectionProperty = collectionProperty;
            AggregatedExpression = aggregatedExpression;
            AggregateType = aggregateType;
            Condition = condition;
        }
        public OperandProperty CollectionProperty { get; set; }
        public CriteriaOperator AggregatedExpression { get; set; }
        public Aggregate AggregateType { get; set; }
        public CriteriaOperator Condition { get; set; }
        public override object Accept(ICriteriaVisitor visitor) { return ((IClientCriteriaVisitor)visitor).Visit(this); }
    }
    public class FunctionOperator : CriteriaOperator {
        public FunctionOperator(FunctionOperatorType operatorType, params CriteriaOperator[] operands) {
            OperatorType = operatorType;
            Operands = new CriteriaOperatorCollection();
            Operands.AddRange(operands);
        }
        public FunctionOperatorType OperatorType { get; set; }
        public CriteriaOperatorCollection Operands { get; private set; }
        public override object Accept(ICriteriaVisitor visitor) { return visitor.Visit(this); }
    }
    public class GroupOperator : CriteriaOperator {
        public GroupOperator(GroupOperatorType operatorType, params CriteriaOperator[] operands) {
            OperatorType = operatorType;
            Operands = new CriteriaOperatorCollection();
            Operands.AddRange(operands);
        }
        public GroupOperatorType OperatorType { get; set; }
        public CriteriaOperatorCollection Operands { get; private set; }
        public override object Accept(ICriteriaVisitor visitor) { return visitor.Visit(this); }
        /// <summary>
        /// A null operand is left out: combining null with an operator gives that operator.
        /// </summary>
        public static CriteriaOperator Combine(GroupOperatorType operatorType, CriteriaOperator left, CriteriaOperator right) {
            if(ReferenceEquals(left, null)) return right;
            if(ReferenceEquals(right, null)) return left;
            GroupOperator group = left as GroupOperator;
            if(group != null && group.OperatorType == operatorType) {
                group.Operands.Add(right);
                return group;
            }
            return new GroupOperator(operatorType, left, right);
        }
    }
    public class InOperator : CriteriaOperator {
        public InOperator() { Operands = new CriteriaOperatorCollection(); }
        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperatorCollection Operands { get; private set; }
        public override object Accept(ICriteriaVisitor visitor) { return visitor.Visit(this); }
    }
    public class UnaryOperator : CriteriaOperator {
        public UnaryOperator(UnaryOperatorType operatorType, CriteriaOperator operand) {
            OperatorType = operatorType;
            Operand = operand;
        }
        public UnaryOperatorType OperatorType { get; set; }
        public CriteriaOperator Operand { get; set; }
        public override object Accept(ICriteriaVisitor visitor) { return visitor.Visit(this); }
    }
    public class BinaryOperator : CriteriaOperator {
        public BinaryOperator(CriteriaOperator leftOperand, CriteriaOperator rightOperand, BinaryOperatorType operatorType) {
            LeftOperand = leftOperand;
            RightOperand = rightOperand;
            OperatorType = operatorType;
        }
        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperator RightOperand { get; set; }
        public BinaryOperatorType OperatorType { get; set; }
        public override object Accept(ICriteriaVisitor visitor) { return visitor.Visit(this); }
    }
    public class BetweenOperator : CriteriaOperator {
        public BetweenOperator(CriteriaOperator testExpression, CriteriaOperator beginExpression, CriteriaOperator endExpression) {
            TestExpression = testExpression;
            BeginExpression = beginExpression;
            EndExpression = endExpression;
        }
        public CriteriaOperator TestExpression { get; set; }
        public CriteriaOperator BeginExpression { get; set; }
        public CriteriaOperator EndExpression { get; set; }
        public override object Accept(ICriteriaVisitor visitor) { return visitor.Visit(this); }
    }
}
