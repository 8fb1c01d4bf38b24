// Stand-in for LeanTween (tweening plug-in): the ease and loop kinds the game names.
public enum LeanTweenType
{
	linear,
	easeInQuad,
	easeOutQuad,
	easeInOutQuad,
	easeOutCubic,
	easeInOutCubic,
	easeInOutQuart,
	easeInSine,
	easeOutSine,
	easeInOutSine,
	easeInBack,
	easeOutBack,
	easeInOutBack,
	easeOutBounce,
	once,
	clamp,
	pingPong
}
