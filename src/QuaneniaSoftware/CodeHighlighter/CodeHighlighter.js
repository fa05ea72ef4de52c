// The page script of the CodeHighlighter control. The control writes it once per request, ahead of its
// first output, when outlining is on.

// Writes the marker that stands for a collapsed region; the markup calls it in each region's collapsed span.
function __QuaneniaCodeHighlighter_outliningInvisible(level) {
	document.write('<span class="cHlOlBox" style="border:1px solid gray;color:gray;">...</span>');
}

// Collapses or expands the region with the given id, showing the picture for its new state.
function __QuaneniaCodeHighlighter_toggleOutlining(key, image, expandedSrc, collapsedSrc) {
	var collapsedSpan = document.getElementById(key);
	var expandedSpan = document.getElementById(key + 'e');
	var collapse = (expandedSpan.style.display != 'none');
	expandedSpan.style.display = (collapse ? 'none' : '');
	collapsedSpan.style.display = (collapse ? '' : 'none');
	image.src = (collapse ? collapsedSrc : expandedSrc);
}
