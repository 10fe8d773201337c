namespace Bank.Online.Enrollment
{
    /// <summary>
    /// The enrolment of a user in one online service.
    /// </summary>
    public interface IServiceEnrollment
    {
    }
}
