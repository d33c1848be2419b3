/// <summary>
/// Six server targets numbered 0 to 5, including the real and test servers.
/// </summary>
public enum ServerType
{
	LOCAL_TEST_SERVER_DORVARA = 0,
	LOCAL_TEST_SERVER_LANRETRA = 1,
	REAL_SERVER = 2,
	TEST_SERVER = 3,
	CLIENT_ONNY = 4,
	TESTING_QA = 5,
}
