/// <summary>
/// Names twelve animation kinds; their implicit integer values run from 0 in declaration order.
/// </summary>
public enum AnimType {
	SWAP,			//swap set of x and y
	VIBRATE,		//Vibrate X Times
	SHAKE,
	ERASE,
	ERASETILE,
	DROP,
	APPEARDROP,
	HINT,
	ROTATE,
	ANIMATION,
	SHUFFLE,
	GOALELIXIR
}
