/*
 * Tests SearchHelper, which finds an item in a list by following a chain of fields or properties
 * to a value, and SortingHelper.InsertionSort. With two type arguments SearchHelper returns the
 * matching item. With one it compares a string and returns the item's index, or null.
 */
using System.Collections.Generic;
using System.Reflection;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    public class SearchAndSortTests
    {
        public class Address
        {
            public string City;
            public string Street { get; set; }
        }

        public class Person
        {
            public Address Home;
            public Address Work { get; set; }
            public int Age;
        }

        static readonly Person[] People =
        {
            new Person { Home = new Address { City = "Brno" }, Work = new Address { Street = "Vodni" }, Age = 30 },
            new Person { Home = new Address { City = "Praha" }, Work = new Address { Street = "Dlouha" }, Age = 40 },
        };

        /// <summary>
        /// Chains list members from the outermost: Home then City reads person.Home.City.
        /// </summary>
        static readonly FieldInfo Home = typeof(Person).GetField("Home"), City = typeof(Address).GetField("City");
        static readonly PropertyInfo Work = typeof(Person).GetProperty("Work"), Street = typeof(Address).GetProperty("Street");

        [Fact]
        public void SearchHelper_FindsItemByFieldAndPropertyChain()
        {
            Assert.Same(People[1], SearchHelper<Person, string>.SearchField(People, "Praha", Home, City));
            Assert.Same(People[0], SearchHelper<Person, string>.SearchProperty(People, "Vodni", Work, Street));
            // A one-member chain compares that field itself, and here age 40 picks the second
            // person.
            Assert.Same(People[1], SearchHelper<Person, int>.SearchField(People, 40, typeof(Person).GetField("Age")));
            Assert.Null(SearchHelper<Person, string>.SearchField(People, "Ostrava", Home, City));
            // A null chain member gives no match rather than an exception.
            Assert.Null(SearchHelper<Person, string>.SearchField(People, "Praha", null));
        }

        [Fact]
        public void SearchHelper_IndexByStringKey()
        {
            Assert.Equal(1, SearchHelper<Person>.SearchField(People, "Praha", Home, City));
            // Field values are compared with case, so praha does not match Praha.
            Assert.Null(SearchHelper<Person>.SearchField(People, "praha", Home, City));
            // Properties are compared without regard to case.
            Assert.Equal(1, SearchHelper<Person>.SearchProperty(People, "DLOUHA", Work, Street));
            Assert.Null(SearchHelper<Person>.SearchProperty(People, "Ostrava", Work, Street));
            Assert.Null(SearchHelper<Person>.SearchProperty(People, "Vodni", null));
            // A person with no Home gives null instead of failing on the missing address.
            Assert.Null(SearchHelper<Person>.SearchField(new[] { new Person() }, "Brno", Home, City));
        }

        [Fact]
        public void InsertionSort_IsStable()
        {
            // Keys repeat so that stability shows in the order of the letters.
            List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(2, "a"), new KeyValuePair<int, string>(1, "b"),
                new KeyValuePair<int, string>(2, "c"), new KeyValuePair<int, string>(1, "d"),
            };
            SortingHelper.InsertionSort(list, (x, y) => x.Key.CompareTo(y.Key));
            // Sorted by key, equal keys keep their input order: 1 b, 1 d, 2 a, 2 c.
            Assert.Equal("bdac", string.Concat(list.ConvertAll(p => p.Value).ToArray()));
        }
    }
}
