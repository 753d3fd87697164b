/*
 * Wraps an error code and its message. Assigning Number replaces Description with the string
 * stored under that number in the resource set named by pBaseName in this assembly. Description
 * can also be set directly.
 */
using System;
using System.Resources;
using System.Reflection;

namespace MyLittleWriter
{
    public class Error
    {
        private int StoreNumber;
        private string StoreDescription;

        ResourceManager ResourceSource;

        public Error(string pBaseName)
        {
            StoreNumber = 0;
            StoreDescription = "errorNotFoundInErrorClass";

            ResourceSource = new ResourceManager(pBaseName, Assembly.GetExecutingAssembly());
        }

        public int Number
        {
            get
            {
                return StoreNumber;
            }
            set
            {
                StoreNumber = value;

                // The lookup key is the number's decimal text, so 404 reads the resource "404".
                // This overwrites any Description set earlier, so assign Number before a custom
                // Description.
                StoreDescription = ResourceSource.GetString(StoreNumber.ToString());
            }
        }

        public String Description
        {
            get
            {
                return StoreDescription;
            }
            set
            {
                StoreDescription = value;
            }
        }
    }
}
