// Keeps one subject of each type, as a component of its own object; GetSubject makes it the first
// time it is asked for.
public class SubjectManager : SingletonBehaviour<SubjectManager>
{
    public T GetSubject<T>() where T : Subject
    {
        T subject = gameObject.GetComponent<T>();
        if (subject == null)
        {
            subject = gameObject.AddComponent<T>();
        }
        return subject;
    }
}
