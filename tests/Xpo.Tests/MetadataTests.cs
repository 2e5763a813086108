using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Objects;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;
using Xunit;

namespace Xpo.Tests {
    public class MetadataTests {
        class CountingDictionary : ReflectionDictionary {
            public int Checks;
            public override bool CanGetClassInfoByType(Type classType) {
                Checks++;
                return base.CanGetClassInfoByType(classType);
            }
        }

        [Fact]
        public void ReflectionDictionaryFindsClassesByTypeAndName() {
            CountingDictionary dictionary = new CountingDictionary();
            XPClassInfo customer = dictionary.QueryClassInfo(typeof(Customer));
            Assert.Equal(typeof(Customer), customer.ClassType);
            Assert.Equal("Xpo.Tests", customer.AssemblyName);
            Assert.Same(customer, dictionary.QueryClassInfo(typeof(Customer)));
            XPClassInfo order = dictionary.QueryClassInfo("Xpo.Tests", typeof(Order).FullName);
            Assert.Same(order, dictionary.QueryClassInfo(typeof(Order)));
            Assert.Equal(new[] { "Amount", "Customer" }, order.PersistentProperties.Select(m => m.Name).OrderBy(n => n).ToArray());
            Assert.Null(dictionary.QueryClassInfo("", typeof(Order).FullName + "X"));
            int checks = dictionary.Checks;
            Assert.Null(dictionary.QueryClassInfo(typeof(NotPersistent)));
            Assert.Null(dictionary.QueryClassInfo(typeof(NotPersistent)));
            Assert.Equal(checks + 1, dictionary.Checks);
            Assert.Equal(2, dictionary.Classes.Count);
            Assert.Throws<ArgumentException>(() => new ReflectionClassInfo(typeof(Customer), dictionary));
        }

        [Fact]
        public void TwoClassesOfOneFullNameAreRefused() {
            ReflectionDictionary dictionary = new ReflectionDictionary();
            dictionary.QueryClassInfo(typeof(Customer));
            ModuleBuilder module = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("Other"), AssemblyBuilderAccess.Run).DefineDynamicModule("Other");
            Type twin = module.DefineType(typeof(Customer).FullName, TypeAttributes.Public, typeof(object), new[] { typeof(IXPSimpleObject) }).CreateType();
            InvalidOperationException error = Assert.Throws<InvalidOperationException>(() => dictionary.QueryClassInfo(twin));
            Assert.Contains("Xpo.Tests.Customer", error.Message);
        }

        [Fact]
        public void DesignTimeReflectionReadsTheHostsAssemblies() {
            DesignTimeReflection dictionary = new DesignTimeReflection(new TestDesignerHost());
            Type[] classes = dictionary.Classes.Cast<XPClassInfo>().Select(c => c.ClassType).ToArray();
            Assert.Contains(typeof(Customer), classes);
            Assert.Contains(typeof(Order), classes);
            Assert.DoesNotContain(typeof(NotPersistent), classes);
            Assert.Equal(typeof(Order), new DesignTimeReflection(new TestDesignerHost()).QueryClassInfo(null, typeof(Order).FullName).ClassType);
        }

        [Fact]
        public void NestedCriteriaPointAtParentObjects() {
            Session parent = new Session();
            Customer parentCustomer = new Customer(parent) { Name = "Ann" };
            NestedUnitOfWork nested = new NestedUnitOfWork(parent);
            Customer nestedCustomer = new Customer(nested) { Name = "Bob" };
            new Order(nested) { Customer = nestedCustomer, Amount = 7 };
            CriteriaOperator criteria = new GroupOperator(GroupOperatorType.And,
                new BinaryOperator(new OperandProperty("Customer"), new OperandValue(nestedCustomer), BinaryOperatorType.Equal),
                new BinaryOperator(new OperandProperty("Amount"), new OperandValue(5), BinaryOperatorType.Greater),
                new UnaryOperator(UnaryOperatorType.Not, new BinaryOperator(new OperandProperty("Customer"), new OperandValue(parentCustomer), BinaryOperatorType.Equal)),
                new UnaryOperator(UnaryOperatorType.IsNull, new OperandValue(null)));
            GroupOperator result = (GroupOperator)ParentCriteriaGenerator.GetNestedCriteria(nested, criteria);
            object counterpart = ((OperandValue)((BinaryOperator)result.Operands[0]).RightOperand).Value;
            Assert.Same(nested.GetParentObject(nestedCustomer), counterpart);
            Assert.True(parent.Contains(counterpart));
            Assert.Equal(5, ((OperandValue)((BinaryOperator)result.Operands[1]).RightOperand).Value);
            Assert.Same(parentCustomer, ((OperandValue)((BinaryOperator)((UnaryOperator)result.Operands[2]).Operand).RightOperand).Value);
            Assert.Null(((OperandValue)((UnaryOperator)result.Operands[3]).Operand).Value);
            Assert.Null(ParentCriteriaGenerator.GetNestedCriteria(nested, new GroupOperator(GroupOperatorType.Or)));
            Assert.Empty(parent.GetObjects(typeof(Order), result));
            nested.CommitChanges();
            Assert.Equal("Bob", ((Customer)counterpart).Name);
            Assert.Equal(7, ((Order)parent.GetObjects(typeof(Order), result)[0]).Amount);
            Assert.Single(parent.GetObjects(typeof(Order), CriteriaOperator.Parse("[Amount] > 6.6 And [Amount] < 7.4")));
            Assert.Empty(parent.GetObjects(typeof(Order), CriteriaOperator.Parse("[Amount] = 7.4")));
        }

        [Fact]
        public void AssociationIsReadFromBothSides() {
            Session session = new Session();
            Customer ann = new Customer(session), bob = new Customer(session);
            Order first = new Order(session), second = new Order(session) { Customer = ann };
            ann.Orders.Add(first);
            Assert.Same(ann, first.Customer);
            Assert.Equal(new[] { first, second }, ann.Orders.ToArray());
            Assert.Empty(bob.Orders);
            ann.Orders.Remove(second);
            Assert.Null(second.Customer);
            Assert.Equal(1, ann.Orders.Count);
        }

        [Fact]
        public void BaseObjectsModuleBringsTheBaseClassAssemblies() {
            Assert.Equal(new[] { typeof(Person).Assembly, typeof(XPCustomObject).Assembly }, new BaseObjectsModule().GetPersistentObjectAssemblies());
        }
    }
}
