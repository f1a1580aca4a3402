#!/usr/bin/env bash
# The updater's jobs as a person runs them, under X (the test command runs this under xvfb-run):
# the controller stand-in on a pseudo-terminal, buttons clicked with xdotool, and what the window
# shows read from its X windows, which Mono names after each control's text.
cd "$(dirname "$0")/.." || exit 1
port=/dev/ttyUSB9 flash=$(mktemp) image=$(mktemp)
passed=0 failed=0 updater= controller=
if [ -L $port ]; then rm $port; fi

controller() {
    mono stubs/bin/Controller.exe $port "$flash" "$@" & controller=$!
    until [ -L $port ]; do sleep 0.1; done
}
updater() {
    LD_PRELOAD=$PWD/stubs/bin/ptyioctl.so "$@" mono stubs/bin/SerialLauncher.exe src/bin/Debug/Bootloader.exe &
    updater=$!
    shows '^Torvetra DCC e-Link ver 1\.07$'
}
# Waits up to 40 s for a window whose name matches.
shows() {
    for _ in $(seq 200); do xdotool search --onlyvisible --name "$1" >/dev/null && return; sleep 0.2; done
    echo "not shown: $1"; return 1
}
click() { xdotool mousemove --window "$(xdotool search --name "$1" | head -1)" 5 5 click 1; }
# Waits up to 60 s for the updater to end with exit code 0.
ends() {
    for _ in $(seq 300); do kill -0 $updater 2>/dev/null || break; sleep 0.2; done
    ! kill -0 $updater 2>/dev/null && wait $updater
}
run() {
    if "$1"; then passed=$((passed + 1)); echo "ok: $1"; else failed=$((failed + 1)); echo "FAILED: $1"; fi
    kill $updater $controller 2>/dev/null; wait
    if [ -L $port ]; then rm $port; fi
}

start_refresh_check_and_update() {
    updater && controller && click '^Refresh$' && click '^Update Proceed$' \
        && shows 'Current version:1\.07' && shows '^Continue$' && click '^Continue$' \
        && ends \
        && objcopy -I ihex -O binary --gap-fill 0xff src/Resources/HitUSB.hex "$image" && cmp "$flash" "$image"
}
wrong_device_then_exit() {
    controller 2 && updater && shows "^$port\$" && click '^Update Proceed$' \
        && shows '^Uncorrect device! Please exit!$' && click '^Exit$' && ends
}
no_port_warns() {
    # A /dev of its own, with no serial port in it.
    updater unshare -m sh -c 'mount -t tmpfs none /dev && mknod -m 666 /dev/null c 1 3 && mknod -m 666 /dev/urandom c 1 9 && exec "$@"' sh \
        && shows 'No connection is detected' && click '^Exit$' && ends
}

run start_refresh_check_and_update
run wrong_device_then_exit
run no_port_warns
rm -f "$flash" "$image"
echo "jobs: $passed passed, $failed failed"
[ $failed = 0 ]
