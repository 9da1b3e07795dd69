/*
 * Holds one student's name and number; ToString shows the name.
 */
namespace LibraryTracker
{
    public class Student
    {
        public string Name { get; set; }
        public string Number { get; set; }

        public override string ToString() => Name;
    }
}
