/*
 * Stand-in for user32.dll, which has no Windows here: GetWindowLong and SetWindowLong as
 * src/Win32.cs imports them. Mono finds this library as libuser32.so beside the exe. It keeps a
 * value per window and index; SetWindowLong returns the previous one, as Windows does. Nothing is
 * done to the real window.
 */
#include <stdlib.h>
#include <pthread.h>

struct window_long
{
	void *window;
	int index;
	int value;
	struct window_long *next;
};

static struct window_long *values;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* Finds the slot of a window and index, making a zeroed one when create is set. */
static struct window_long *find(void *window, int index, int create)
{
	struct window_long *cur;
	for (cur = values; cur != NULL; cur = cur->next)
	{
		if (cur->window == window && cur->index == index)
			return cur;
	}
	if (!create)
		return NULL;
	cur = calloc(1, sizeof(*cur));
	cur->window = window;
	cur->index = index;
	cur->next = values;
	values = cur;
	return cur;
}

int GetWindowLong(void *window, int index)
{
	struct window_long *slot;
	int value;
	pthread_mutex_lock(&lock);
	slot = find(window, index, 0);
	value = slot != NULL ? slot->value : 0;
	pthread_mutex_unlock(&lock);
	return value;
}

int SetWindowLong(void *window, int index, int value)
{
	struct window_long *slot;
	int previous;
	pthread_mutex_lock(&lock);
	slot = find(window, index, 1);
	previous = slot->value;
	slot->value = value;
	pthread_mutex_unlock(&lock);
	return previous;
}
