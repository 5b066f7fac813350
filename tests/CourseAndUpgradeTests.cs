using Xunit;

public class CourseAndUpgradeTests : GameTest
{
}
