/*
 * Declares Person, a plain data holder with a Name and an Age that any caller can read and set
 * without checks.
 */
namespace Assets
    {
       public class Person
            {
               public Person()
                        {
                        }


       public string Name
                        {
                            get;
                            set;
                        }


       public int Age
                        {
                            get;
                            set;
                        }
    }
}
